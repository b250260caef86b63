using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Pan/tilt the controlled cameras as the joystick's stick asks: directions, stick deflections (0 to 32767) and the speed axis (0 to 65535).
/// </summary>
public class JoystickPtOperationAction : IAction
{
    public PtParameters PtParameters { get; set; } = new();

    public int PanValue { get; set; }

    public int TiltValue { get; set; }

    public int SliderValue { get; set; }
}
