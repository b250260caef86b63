using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The OSD menu panel was shown or hidden in the operation area.
/// </summary>
public class OSDMenuOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
