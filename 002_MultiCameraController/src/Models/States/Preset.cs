namespace MultiCameraController.Models.States;

/// <summary>
/// One preset a camera holds; the joystick passes a camera's presets along with a recall and
/// reads no member of them.
/// </summary>
public class Preset
{
}
