using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The knee slope was changed for the controlled camera.
/// </summary>
public class ImageDetailKneeSlopeChangedAction : IAction
{
    public int KneeSlopeValue { get; set; }
}
