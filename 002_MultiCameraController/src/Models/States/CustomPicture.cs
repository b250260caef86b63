namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's custom picture presets, as it reports them.
/// </summary>
public class CustomPicture
{
}
