using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The auto tracking panel was shown or hidden in the operation area.
/// </summary>
public class AutoTrackingOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
