using MultiCameraController.Models.States;

namespace MultiCameraController.Interactions;

/// <summary>
/// A drag of a crop frame on a camera's image starts.
/// </summary>
public class MouseDownInfo
{
    public string MacAddress { get; set; } = string.Empty;

    public TargetCrop CurrentTargetCrop { get; set; }
}
