using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The preset panel was shown or hidden in the operation area.
/// </summary>
public class PresetOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
