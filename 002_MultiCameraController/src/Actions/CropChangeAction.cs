using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A crop of a camera was moved and resized: its new centre and width in relative units.
/// </summary>
public class CropChangeAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public TargetCrop SelectedTargetCrop { get; set; }
    public int CenterX { get; set; }
    public int CenterY { get; set; }
    public int Width { get; set; }
}
