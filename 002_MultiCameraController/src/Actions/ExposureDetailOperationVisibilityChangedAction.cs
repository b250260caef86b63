using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The exposure detail panel was shown or hidden in the operation area.
/// </summary>
public class ExposureDetailOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
