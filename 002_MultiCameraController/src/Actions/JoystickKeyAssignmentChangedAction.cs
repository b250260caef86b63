/*
 * Redux action pairing one function's new joystick input with its device type and custom flag.
 */
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// One function's joystick input changed.
/// </summary>
public class JoystickKeyAssignmentChangedAction : IAction
{
    public JoystickKeyAssignmentDeviceType SelectedDeviceType { get; set; }

    public bool IsCustom { get; set; }

    /// <summary>
    /// null! only silences the nullable warning; if the sender never sets this, it stays null.
    /// </summary>
    public FunctionJoystickKeyAssignment Assignment { get; set; } = null!;
}
