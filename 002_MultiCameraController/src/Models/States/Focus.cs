namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's focus settings, as it reports them.
/// </summary>
public class Focus
{
    public enum Mode
    {
        Auto,
        Manual,
    }

    public Mode FocusMode { get; set; }
}
