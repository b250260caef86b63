using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The direction of the joystick zoom: forward or reverse.
/// </summary>
public class JoystickZoomDirectionChangedAction : IAction
{
    public bool IsDirectionForward { get; set; }
}
