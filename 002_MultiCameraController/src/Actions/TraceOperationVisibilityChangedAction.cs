using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The trace panel was shown or hidden in the operation area.
/// </summary>
public class TraceOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
