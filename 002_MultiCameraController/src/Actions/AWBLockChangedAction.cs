using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The auto white balance lock was switched for the controlled camera.
/// </summary>
public class AWBLockChangedAction : IAction
{
    public WhiteBalance.AWBLock Value { get; set; }
}
