using System.Collections.Generic;
using System.Linq;

namespace MultiCameraController.Models.States;

/// <summary>
/// The control settings window's part of the program's state: joystick key assignment,
/// pan/tilt directions, in-video icons, and the import and export of these settings.
/// </summary>
public partial class ApplicationState
{
    /// <summary>
    /// True from the control settings window's opening until it closes; the joystick then
    /// reports its raw state for key assignment.
    /// </summary>
    public DetectChanged<bool> IsControlSettingWindowOpening { get; set; } = new();

    /// <summary>
    /// Whether the joystick also runs the cameras while the control settings window is open.
    /// </summary>
    public DetectChanged<bool> JoystickKeyAssignmentIsButtonCameraControl { get; set; } = new();

    public DetectChanged<JoystickKeyAssignmentDeviceType> JoystickKeyAssignmentSelectedDeviceType { get; set; } = new() { Entity = JoystickKeyAssignmentDeviceType.AutoDetection };

    public DetectChanged<bool> JoystickKeyAssignmentIsButtonCustom { get; set; } = new();

    /// <summary>
    /// The assignment in use: one row for each function.
    /// </summary>
    public DetectChanged<List<FunctionJoystickKeyAssignment>> FunctionJoystickKeyAssignmentList { get; set; } = new()
    {
        Entity = FunctionJoystickKeyAssignment.CreateDefalutAssignments(JoystickKeyAssignmentDeviceType.AutoDetection).ToList(),
    };

    /// <summary>
    /// The custom assignment of each device type, starting as its defaults.
    /// </summary>
    public DetectChanged<List<FunctionJoystickKeyAssignmentCustom>> FunctionJoystickKeyAssignmentCustomList { get; set; } = new()
    {
        Entity = new List<FunctionJoystickKeyAssignmentCustom>
        {
            FunctionJoystickKeyAssignmentCustom.CreateDefault(JoystickKeyAssignmentDeviceType.Type1),
            FunctionJoystickKeyAssignmentCustom.CreateDefault(JoystickKeyAssignmentDeviceType.Type2),
            FunctionJoystickKeyAssignmentCustom.CreateDefault(JoystickKeyAssignmentDeviceType.Type3),
        },
    };

    /// <summary>
    /// The joystick's raw state, reported while the control settings window is open.
    /// </summary>
    public DetectChanged<JoystickControllerState> RawJoystickControllerState { get; set; } = new() { Entity = new JoystickControllerState() };

    public DetectChanged<bool> IsButtonPanDirectionForward { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsButtonTiltDirectionForward { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsJoystickPanDirectionForward { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsJoystickTiltDirectionForward { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsJoystickZoomDirectionForward { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsJoystickPtzSpeedDirectionForward { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsVisiblePowerCondition { get; set; } = new() { Entity = true };

    public DetectChanged<bool> IsVisibleAudioLevelCondition { get; set; } = new() { Entity = true };

    /// <summary>
    /// The settings file being imported and how far the import went.
    /// </summary>
    public DetectChanged<ImportConfig> ImportConfig { get; set; } = new() { Entity = new ImportConfig() };

    /// <summary>
    /// Changed once an export ended; the entity tells whether the file was written.
    /// </summary>
    public DetectChanged<bool> DoesExportSuccess { get; set; } = new();
}
