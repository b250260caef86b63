using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The direction of the joystick pan: forward or reverse.
/// </summary>
public class JoystickPanDirectionChangedAction : IAction
{
    public bool IsDirectionForward { get; set; }
}
