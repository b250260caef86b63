using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Eye detection was switched on or off (focus panel).
/// </summary>
public class FocusDetectEyeChangedAction : IAction
{
    public FocusDetectEyeState Mode { get; set; }
}
