using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The control settings window opened (its joystick key assignment part was built).
/// </summary>
public class ControlSettingWindowOpeningAction : IAction
{
}
