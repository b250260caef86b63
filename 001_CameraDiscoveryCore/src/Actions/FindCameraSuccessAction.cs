using CameraDiscoveryCore.Models.States;
using Redux;

namespace CameraDiscoveryCore.Actions
{
    /// <summary>
    /// 検出カメラ情報更新アクションを表す。
    /// Represents detected camera information update actions.
    /// </summary>
    public class FindCameraSuccessAction : IAction
    {
        /// <summary>
        /// 検出カメラ情報。
        /// Detected camera information.
        /// </summary>
        public DiscoveredCameraInfo? Camera { get; set; }
    }
}
