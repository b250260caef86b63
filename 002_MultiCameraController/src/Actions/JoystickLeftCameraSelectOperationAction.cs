using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Control the previous camera of the selected group (joystick).
/// </summary>
public class JoystickLeftCameraSelectOperationAction : IAction
{
}
