using System.Windows;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image was clicked to move the camera there: the click in the image's area, the image's
/// own size, and the camera's raw pan, tilt and zoom when clicked.
/// </summary>
public class CameraImageClickedAction : IAction
{
    public Point Position { get; set; }
    public Size ImageSize { get; set; }
    public Size ImageAreaSize { get; set; }
    public string MacAddress { get; set; } = string.Empty;
    public string PanBase { get; set; } = string.Empty;
    public string TiltBase { get; set; } = string.Empty;
    public string ZoomBase { get; set; } = string.Empty;
}
