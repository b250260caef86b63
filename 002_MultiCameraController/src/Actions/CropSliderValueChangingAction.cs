using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The crop scale slider is being dragged (scale = WidthMax / Width).
/// </summary>
public class CropSliderValueChangingAction : IAction
{
    public TargetCrop SelectedTargetCrop { get; set; }
    public double Scale { get; set; }
}
