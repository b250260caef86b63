using System.Linq;
using SharpDX.DirectInput;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// The program's one DirectInput instance, which opens the attached joystick.
/// </summary>
public class DirectInputManager
{
    private readonly DirectInput _directInput = new DirectInput();

    private DirectInputManager()
    {
    }

    public static DirectInputManager Instance { get; } = new DirectInputManager();

    /// <summary>
    /// Opens the first attached joystick, or game pad where no joystick is attached; null where
    /// none is attached.
    /// </summary>
    public Joystick? OpenJoystick()
    {
        var device = _directInput.GetDevices(DeviceType.Joystick, DeviceEnumerationFlags.AttachedOnly)
            .Concat(_directInput.GetDevices(DeviceType.Gamepad, DeviceEnumerationFlags.AttachedOnly))
            .FirstOrDefault();
        if (device == null)
        {
            return null;
        }

        var joystick = new Joystick(_directInput, device.InstanceGuid);
        joystick.Acquire();
        return joystick;
    }
}
