using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The other function panel was shown or hidden in the operation area.
/// </summary>
public class OtherFunctionOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
