using MultiCameraController.ViewModels;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// What a click on the trace-config dialog's image does was chosen.
/// </summary>
public class TraceConfigClickModeButtonClickedAction : IAction
{
    public ClickImageMode ClickImageMode { get; set; }
}
