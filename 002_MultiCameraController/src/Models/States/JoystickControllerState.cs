namespace MultiCameraController.Models.States;

/// <summary>
/// The joystick's raw state as the key assignment screen shows it: axes from 0 to 65535, the
/// hat in hundredths of a degree clockwise from up (-1 centred) and the buttons.
/// </summary>
public class JoystickControllerState
{
    public int Xaxis { get; set; }

    public int Yaxis { get; set; }

    public int Zaxis { get; set; }

    public int RotationXaxis { get; set; }

    public int RotationYaxis { get; set; }

    public int RotationZaxis { get; set; }

    public int Sliders { get; set; }

    public int Pov { get; set; } = -1;

    public bool[] Buttons { get; set; } = new bool[128];

    /// <summary>
    /// The directions the hat points to; a diagonal points to two of them.
    /// </summary>
    public (bool up, bool down, bool left, bool right) GetPovDirection()
    {
        if (Pov < 0)
        {
            return (false, false, false, false);
        }

        var pov = Pov % 36000;
        return (pov <= 4500 || pov >= 31500, pov >= 13500 && pov <= 22500, pov >= 22500 && pov <= 31500, pov >= 4500 && pov <= 13500);
    }
}
