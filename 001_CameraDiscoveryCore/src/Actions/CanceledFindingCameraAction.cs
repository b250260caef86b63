using Redux;

namespace CameraDiscoveryCore.Actions
{
    /// <summary>
    /// カメラ検索終了アクションを表す。
    /// Represents a camera search end action.
    /// </summary>
    public class CanceledFindingCameraAction : IAction
    {
    }
}
