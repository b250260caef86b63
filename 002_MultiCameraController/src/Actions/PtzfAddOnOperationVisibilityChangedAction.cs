using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The PTZF add-on panel was shown or hidden in the operation area.
/// </summary>
public class PtzfAddOnOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
