using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The knee point was changed for the controlled camera.
/// </summary>
public class ImageDetailKneePointChangedAction : IAction
{
    public int KneePointValue { get; set; }
}
