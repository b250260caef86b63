using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image was clicked to put the focus guide there; the position in 0..10000 of the image.
/// </summary>
public class FocusGuideClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public int XPosition { get; set; }
    public int YPosition { get; set; }
}
