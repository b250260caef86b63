using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Zoom the controlled cameras as the joystick's zoom axis asks: direction, deflection (0 to 32767) and the speed axis (0 to 65535).
/// </summary>
public class JoystickZoomOperationAction : IAction
{
    public ZoomParameter ZoomParameter { get; set; }

    public int ZoomValue { get; set; }

    public int SliderValue { get; set; }
}
