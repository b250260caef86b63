using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The previous or next AF target was asked for (focus panel or joystick).
/// </summary>
public class FocusTargetButtonClickedAction : IAction
{
    public FocusTargetAction Value { get; set; }
}
