/*
 * Pairs a nullable WPF Vector with a canvas name string.
 */
using System.Windows;

namespace MultiCameraController.ViewModels;
public class ClickedCanvasPosition
{
    public Vector? Vector { get; set; }
    public string CanvasName { get; set; }
}
