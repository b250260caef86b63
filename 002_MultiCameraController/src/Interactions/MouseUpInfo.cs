using MultiCameraController.Models.States;

namespace MultiCameraController.Interactions;

/// <summary>
/// A drag of a crop frame on a camera's image ends: a move or a resize.
/// </summary>
public class MouseUpInfo
{
    public CropDragMode CurrentCropDragMode { get; set; }

    public TargetCrop CurrentTargetCrop { get; set; }

    public string MacAddress { get; set; } = string.Empty;
}
