namespace MultiCameraController.Models.States;

/// <summary>
/// The pan/tilt direction section of a settings file: true is forward, false reverse.
/// </summary>
public class PanTiltDirectionSetting
{
    public bool IsButtonPanDirectionForward { get; set; }

    public bool IsButtonTiltDirectionForward { get; set; }

    public bool IsJoystickPanDirectionForward { get; set; }

    public bool IsJoystickTiltDirectionForward { get; set; }

    public bool IsJoystickZoomDirectionForward { get; set; }

    public bool IsJoystickPtzSpeedDirectionForward { get; set; }
}
