using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The direction of the joystick PTZ speed: forward or reverse.
/// </summary>
public class JoystickPtzSpeedDirectionChangedAction : IAction
{
    public bool IsDirectionForward { get; set; }
}
