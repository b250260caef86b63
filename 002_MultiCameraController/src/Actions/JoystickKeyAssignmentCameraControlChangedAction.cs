using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Whether the joystick runs the cameras while the control settings window is open.
/// </summary>
public class JoystickKeyAssignmentCameraControlChangedAction : IAction
{
    public bool IsCameraControl { get; set; }
}
