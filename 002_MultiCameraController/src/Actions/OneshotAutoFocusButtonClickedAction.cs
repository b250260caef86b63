using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// One-shot AF was asked for (joystick button).
/// </summary>
public class OneshotAutoFocusButtonClickedAction : IAction
{
}
