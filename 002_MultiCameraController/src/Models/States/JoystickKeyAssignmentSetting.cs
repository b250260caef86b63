using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The joystick key assignment section of a settings file.
/// </summary>
public class JoystickKeyAssignmentSetting
{
    public JoystickKeyAssignmentDeviceType SelectedDeviceType { get; set; }

    public bool IsButtonCustom { get; set; }

    public List<FunctionJoystickKeyAssignment> JoystickKeyAssignmentList { get; set; } = new();

    public List<FunctionJoystickKeyAssignmentCustom> JoystickKeyAssignmentCustomList { get; set; } = new();
}
