namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's touch focus frame: its centre in 0..10000 of the image, and its size.
/// </summary>
public class FocusFrame
{
    public int XPosition { get; set; }

    public int YPosition { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }
}
