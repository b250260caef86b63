using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The custom assignment was switched on or off, with the assignment it shows.
/// </summary>
public class JoystickKeyAssignmentCustomChangedAction : IAction
{
    public JoystickKeyAssignmentDeviceType SelectedDeviceType { get; set; }

    public bool IsCustom { get; set; }

    public List<FunctionJoystickKeyAssignment> JoystickKeyAssignmentList { get; set; } = new();
}
