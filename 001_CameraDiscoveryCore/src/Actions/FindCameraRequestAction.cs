using Redux;

namespace CameraDiscoveryCore.Actions
{
    /// <summary>
    /// カメラ検出要求アクションを表す。
    /// Represents a camera detection request action.
    /// </summary>
    public class FindCameraRequestAction : IAction
    {
    }
}
