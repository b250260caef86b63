using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The camera management dialog was closed.
/// </summary>
public class CameraManagementDialogClosedAction : IAction
{
}
