using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The exposure panel was shown or hidden in the operation area.
/// </summary>
public class ExposureOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
