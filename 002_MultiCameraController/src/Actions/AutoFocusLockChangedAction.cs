using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// AF lock was switched on or off (focus panel).
/// </summary>
public class AutoFocusLockChangedAction : IAction
{
    public AutoFocusLockState Mode { get; set; }
}
