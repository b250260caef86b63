using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The control settings window closed.
/// </summary>
public class ControlSetingWindowClosedAction : IAction
{
}
