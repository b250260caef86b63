using System.Windows;

namespace MultiCameraController.Interactions;

/// <summary>
/// A click on a camera's image: where, in an image area of what size.
/// </summary>
public class ClickedInfo
{
    public string MacAddress { get; set; } = string.Empty;

    /// <summary>
    /// The click, in pixels of the image area.
    /// </summary>
    public Point Position { get; set; }

    /// <summary>
    /// The size of the image area on screen.
    /// </summary>
    public Size ImageSize { get; set; }
}
