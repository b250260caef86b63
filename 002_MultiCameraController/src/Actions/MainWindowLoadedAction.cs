using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The main window has loaded; the joystick polling starts.
/// </summary>
public class MainWindowLoadedAction : IAction
{
}
