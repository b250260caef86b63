using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The control settings window is closing; its pending key assignment errors were settled.
/// </summary>
public class ControlSettingWindowClosingAction : IAction
{
}
