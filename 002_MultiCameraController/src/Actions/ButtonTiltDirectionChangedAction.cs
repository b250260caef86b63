using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The direction of the on-screen buttons tilt: forward or reverse.
/// </summary>
public class ButtonTiltDirectionChangedAction : IAction
{
    public bool IsDirectionForward { get; set; }
}
