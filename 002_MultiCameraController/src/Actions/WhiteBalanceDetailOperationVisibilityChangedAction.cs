using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The white balance detail (colour matrix) panel was shown or hidden in the operation area.
/// </summary>
public class WhiteBalanceDetailOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
