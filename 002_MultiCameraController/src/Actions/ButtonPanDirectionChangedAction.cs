using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The direction of the on-screen buttons pan: forward or reverse.
/// </summary>
public class ButtonPanDirectionChangedAction : IAction
{
    public bool IsDirectionForward { get; set; }
}
