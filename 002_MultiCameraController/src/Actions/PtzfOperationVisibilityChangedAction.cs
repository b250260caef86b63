using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The PTZF panel was shown or hidden in the operation area.
/// </summary>
public class PtzfOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
