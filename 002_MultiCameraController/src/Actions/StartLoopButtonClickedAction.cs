using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Start was clicked on the auto loop panel: the single controlled camera starts loop Number
/// (0 when none is selected).
/// </summary>
public class StartLoopButtonClickedAction : IAction
{
    public int Number { get; set; }
}
