using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The auto loop panel was shown or hidden in the operation area.
/// </summary>
public class AutoLoopOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
