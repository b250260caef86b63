/*
 * Declares a camera's focus, recording, assign button and wiper readings as DetectChanged
 * properties. Bool and enum readings start at their type's default value, while MediaRecording and
 * AssignButton start with a new instance, so their Entity is not null from construction.
 */
namespace MultiCameraController.Models.States;

/// <summary>
/// What the camera reports for focus, custom picture, recording, assign buttons and wiper.
/// </summary>
public partial class CameraInformation
{
    public DetectChanged<bool> CanUseFocusDetectFaceae { get; set; } = new();

    public DetectChanged<FocusDetectFaceaeState> FocusDetectFaceae { get; set; } = new();

    public DetectChanged<FocusDetectState> FocusDetect { get; set; } = new();

    public DetectChanged<bool> CanUseFocusTarget { get; set; } = new();

    public DetectChanged<bool> CanUseFocusDetectEye { get; set; } = new();

    public DetectChanged<FocusDetectEyeState> FocusDetectEye { get; set; } = new();

    public DetectChanged<LensFocusSwitch> LensFocusSwitchStatus { get; set; } = new();

    public DetectChanged<bool> CanUseAutoFocusLock { get; set; } = new();

    public DetectChanged<AutoFocusLockState> AutoFocusLock { get; set; } = new();

    public DetectChanged<bool> CanUseMediaRecording { get; set; } = new();

    public DetectChanged<MediaRecording> MediaRecording { get; set; } = new() { Entity = new MediaRecording() };

    public DetectChanged<bool> CanUseMediaRecordingCommand { get; set; } = new();

    public DetectChanged<MediaRecordingCommand> RecordingCommand { get; set; } = new();

    public DetectChanged<MediaRecordingStatus> RecordingStatus { get; set; } = new();

    public DetectChanged<MediaRecordingMode> RecordingMode { get; set; } = new();

    /// <summary>
    /// The initial AssignButton has Min and Max 0 and an empty Name dictionary until the camera
    /// reports its buttons.
    /// </summary>
    public DetectChanged<AssignButton> AssignButton { get; set; } = new() { Entity = new AssignButton() };

    public DetectChanged<bool> CanUseWiper { get; set; } = new();
}
