using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The crop that the slider and image edits act on was chosen for a camera.
/// </summary>
public class TargetCropButtonClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public TargetCrop SelectedTargetCrop { get; set; }
}
