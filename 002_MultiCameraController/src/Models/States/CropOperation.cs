namespace MultiCameraController.Models.States;

/// <summary>
/// How the program works on one camera's crops: which crops can be used, which one the slider
/// and image edits act on, and which crop frames are shown.
/// </summary>
public class CropOperation
{
    public string MacAddress { get; set; } = string.Empty;

    public bool CanUseCrop1 { get; set; }

    public bool CanUseCrop2 { get; set; }

    public TargetCrop SelectedTargetCrop { get; set; }

    public bool IsVisibleCrop1 { get; set; }

    public bool IsVisibleCrop2 { get; set; }
}
