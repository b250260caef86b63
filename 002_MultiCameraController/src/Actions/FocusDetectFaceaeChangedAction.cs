using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Face-detection AE was switched on or off (focus panel).
/// </summary>
public class FocusDetectFaceaeChangedAction : IAction
{
    public FocusDetectFaceaeState Mode { get; set; }
}
