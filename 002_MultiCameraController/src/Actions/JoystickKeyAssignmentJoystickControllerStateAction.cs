using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The joystick's raw state, reported while the control settings window is open.
/// </summary>
public class JoystickKeyAssignmentJoystickControllerStateAction : IAction
{
    public JoystickControllerState Value { get; set; } = new();
}
