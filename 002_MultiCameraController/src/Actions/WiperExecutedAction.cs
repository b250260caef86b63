using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// WIPER was pressed: the camera runs its wiper (other functions panel).
/// </summary>
public class WiperExecutedAction : IAction
{
}
