using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The crop scale slider was released: the controlled camera's crop takes that scale (WidthMax / Width).
/// </summary>
public class CropSliderValueChangedAction : IAction
{
    public TargetCrop SelectedTargetCrop { get; set; }
    public double Scale { get; set; }
}
