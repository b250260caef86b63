using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The joystick device type was chosen, with the assignment it shows.
/// </summary>
public class JoystickKeyAssignmentDeviceTypeChangedAction : IAction
{
    public JoystickKeyAssignmentDeviceType SelectedDeviceType { get; set; }

    public bool IsCustom { get; set; }

    public List<FunctionJoystickKeyAssignment> JoystickKeyAssignmentList { get; set; } = new();
}
