using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Control the next camera of the selected group (joystick).
/// </summary>
public class JoystickRightCameraSelectOperationAction : IAction
{
}
