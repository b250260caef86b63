namespace MultiCameraController.Models.States;

/// <summary>
/// The crop panel's scale slider: the crop it acts on, its scale (WidthMax / Width) and whether
/// it is still being dragged.
/// </summary>
public class CropSliderOperation
{
    public TargetCrop SelectedTargetCrop { get; set; }

    public double Scale { get; set; }

    public bool IsChanging { get; set; }
}
