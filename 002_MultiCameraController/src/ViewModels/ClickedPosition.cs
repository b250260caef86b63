/*
 * Carries a mouse-down flag, a start point and an area size.
 */
using System.Windows;

namespace MultiCameraController.ViewModels;
public class ClickedPosition
{
    public bool IsMouseDown { get; set; }

    public Point StartPosition { get; set; }

    public Size AreaSize { get; set; }
}
