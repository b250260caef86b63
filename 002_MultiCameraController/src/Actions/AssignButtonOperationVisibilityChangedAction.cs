using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The assign button panel was shown or hidden in the operation area.
/// </summary>
public class AssignButtonOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
