using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A crop frame of a camera was shown or hidden.
/// </summary>
public class VisibleCropButtonClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public TargetCrop SelectedTargetCrop { get; set; }
    public bool IsVisible { get; set; }
}
