using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image was clicked to focus there (manual focus); the position in 0..10000 of the image.
/// </summary>
public class TouchFocusClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public int XPosition { get; set; }
    public int YPosition { get; set; }
}
