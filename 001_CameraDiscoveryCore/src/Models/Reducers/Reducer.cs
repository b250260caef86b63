using System.Collections.Generic;
using System.Linq;
using CameraDiscoveryCore.Actions;
using CameraDiscoveryCore.Models.States;
using Redux;

namespace CameraDiscoveryCore.Models.Reducers
{
    /// <summary>
    /// 状態とアクションを引数に受け取り、次状態を返すメソッドを表す。
    /// </summary>
    public sealed class Reducer
    {
        /// <summary>
        /// Answers arrive on mDNS event threads, so list reads and the building of new lists go
        /// through this lock.
        /// </summary>
        private readonly object _cameraInfoListLock = new object();

        /// <summary>
        /// 現在の状態とアクションから次状態を生成する
        /// </summary>
        /// <param name="state">現在の状態。</param>
        /// <param name="action">アクション。</param>
        /// <returns>現在の状態と等値比較可能な次状態。</returns>
        public DiscoveryState Reduce(DiscoveryState state, IAction action)
        {
            // Both slices are recomputed for every action; a slice the action does not touch comes
            // back through Unchanged with IsChanged false.
            return new DiscoveryState
            {
                CameraInfoList = this.ReduceCameraInfoList(state.CameraInfoList, action),
                CanFind = this.ReduceCanFind(state.CanFind, action)
            };
        }

        /// <summary>
        /// 状態とアクションに応じて次の状態を取得する。
        /// </summary>
        /// <param name="state">現在の状態。</param>
        /// <param name="action">アクション。</param>
        /// <returns>次の状態。</returns>
        private DetectChanged<List<DiscoveredCameraInfo>> ReduceCameraInfoList(DetectChanged<List<DiscoveredCameraInfo>> state, IAction action)
        {
            switch (action)
            {
                case FindCameraSuccessAction a:
                    return this.AppendCamera(state, a);

                case FindCameraRequestAction _:
                    // A new search starts a new empty list; holders of the old state keep theirs.
                    return state.Changed(this.ClearStateEntity(state.Entity!), ChangeType.Initial);

                default:
                    return state.Unchanged();
            }
        }

        /// <summary>
        /// カメラを追加する。
        /// </summary>
        /// <param name="current">現在のステータス。</param>
        /// <param name="action">アクション。</param>
        /// <returns>結果ステータス情報。</returns>
        private DetectChanged<List<DiscoveredCameraInfo>> AppendCamera(DetectChanged<List<DiscoveredCameraInfo>> current, FindCameraSuccessAction action)
        {
            lock (_cameraInfoListLock)
            {
                // Cameras are keyed by MAC; a repeat answer merges into the stored entry instead
                // of adding a duplicate.
                if (current.Entity!.Any(c => c.MacAddress == action.Camera!.MacAddress))
                {
                    // The merge path builds a new list, as the append path below does.
                    return current.Changed(current.Entity!.Select(c => c.MacAddress == action.Camera!.MacAddress ? c.CreateMergedInstance(action.Camera) : c).ToList(), ChangeType.ValueChanged);
                }

                // Appends to a copy, so the previous state's Entity stays as it was.
                return current.Changed(new List<DiscoveredCameraInfo>(current.Entity!) { action.Camera! }, ChangeType.Increased);
            }
        }

        /// <summary>
        /// ステータスをクリアする。
        /// </summary>
        /// <param name="entity">エンティティ情報。</param>
        /// <returns>クリア後のエンティティ情報。</returns>
        private List<DiscoveredCameraInfo> ClearStateEntity(List<DiscoveredCameraInfo> entity)
        {
            lock (_cameraInfoListLock)
            {
                entity = new List<DiscoveredCameraInfo>();
            }

            return entity;
        }

        /// <summary>
        /// カメラ検出のステータスを変更する。
        /// </summary>
        /// <param name="current">現在のステートを取得する。</param>
        /// <param name="action">アクションを取得する。</param>
        /// <returns>遷移後のステートを取得する。</returns>
        private DetectChanged<bool> ReduceCanFind(DetectChanged<bool> current, IAction action)
        {
            // A request blocks further searches until the timed search ends with
            // CanceledFindingCameraAction.
            return action switch
            {
                FindCameraRequestAction _ => current.Changed(false, ChangeType.ValueChanged),
                CanceledFindingCameraAction _ => current.Changed(true, ChangeType.ValueChanged),
                _ => current.Unchanged()
            };
        }
    }
}
