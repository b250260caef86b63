using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The assignment was reset to the device type's defaults.
/// </summary>
public class JoystickKeyAssignmentInitializeAction : IAction
{
    public JoystickKeyAssignmentDeviceType SelectedDeviceType { get; set; }

    public bool IsCustom { get; set; }

    public List<FunctionJoystickKeyAssignment> JoystickKeyAssignmentList { get; set; } = new();
}
