namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// The joystick read for camera control: pan, tilt and zoom as signed deflections from the
/// centre (-32767 to 32767, 0 inside the dead zone), the speed axis (0 to 65535), the hat in
/// hundredths of a degree (-1 centred) and the buttons by index.
/// </summary>
public class JoystickPosition
{
    public int PanValue { get; set; }

    public int TiltValue { get; set; }

    public int ZoomValue { get; set; }

    public int PtzSpeedValue { get; set; }

    public int Pov { get; set; } = -1;

    public bool[]? Buttons { get; set; } = new bool[128];
}
