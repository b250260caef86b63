using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image detail panel was shown or hidden in the operation area.
/// </summary>
public class ImageDetailOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
