using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Control no camera of the selected group.
/// </summary>
public class ControlCameraSelectionClearClickedAction : IAction
{
}
