using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Stop was clicked on the auto loop panel: the single controlled camera stops its loop.
/// </summary>
public class StopLoopButtonClickedAction : IAction
{
}
