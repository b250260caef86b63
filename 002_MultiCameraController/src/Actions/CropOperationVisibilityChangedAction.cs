using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The crop panel was shown or hidden in the operation area.
/// </summary>
public class CropOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
