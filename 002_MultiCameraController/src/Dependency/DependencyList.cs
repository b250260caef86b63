/*
 * Plain data classes describe view dependencies. An InformationViewDependency names a source
 * function and holds DependencyList entries. Each entry pairs a CanUseStatus and a function with
 * Condition entries, and each Condition gives a dependent function with the values, typed as
 * object, that enable it.
 */
using MultiCameraController;
using MultiCameraController.Dependency;
using System.Collections.Generic;

namespace MultiCameraController.Dependency
{
    public class InformationViewDependency
    {
        // 参照元の押下ボタンに依存
        public ViewDependencyFunction DependencySource { get; set; }

        /// <summary>
        /// It starts as an empty list, so callers can add entries without checking for null.
        /// </summary>
        public List<DependencyList> List { get; set; } = new List<DependencyList>();
    }

    public class DependencyList
    {
        // 依存元の状態が使用可能かどうか
        public CanUseStatus Status { get; set; }

        // 依存元に設定されているボタン
        public ViewDependencyFunction Function { get; set; }

        // 参照する可動 Condition
        public List<Condition> Dependent { get; set; } = new List<Condition>();
    }

    public class Condition
    {
        // 依存元に依存しているボタン
        public ViewDependencyFunction Function { get; set; }

        // 依存元に依存するボタンが有効になる値
        public List<object> Value { get; set; } = new List<object>();
    }
}
