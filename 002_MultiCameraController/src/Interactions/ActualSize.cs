namespace MultiCameraController.Interactions;

/// <summary>
/// The size an image area has on screen, in pixels.
/// </summary>
public class ActualSize
{
    public double Width { get; set; }

    public double Height { get; set; }
}
