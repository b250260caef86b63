using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The white balance panel was shown or hidden in the operation area.
/// </summary>
public class WhiteBalanceOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
