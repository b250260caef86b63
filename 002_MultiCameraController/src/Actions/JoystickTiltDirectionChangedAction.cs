using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The direction of the joystick tilt: forward or reverse.
/// </summary>
public class JoystickTiltDirectionChangedAction : IAction
{
    public bool IsDirectionForward { get; set; }
}
