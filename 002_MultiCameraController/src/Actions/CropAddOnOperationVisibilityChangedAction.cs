using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The crop add-on panel was shown or hidden in the operation area.
/// </summary>
public class CropAddOnOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
