using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The focus panel was shown or hidden in the operation area.
/// </summary>
public class FocusOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
