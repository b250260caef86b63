using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image was clicked to track the subject there (auto focus); the position in 0..10000 of the image.
/// </summary>
public class StartFocusTrackingClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public int XPosition { get; set; }
    public int YPosition { get; set; }
    public FocusDetectState FocusDetectMode { get; set; }
}
