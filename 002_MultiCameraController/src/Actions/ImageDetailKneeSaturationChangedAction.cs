using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The knee saturation was changed for the controlled camera.
/// </summary>
public class ImageDetailKneeSaturationChangedAction : IAction
{
    public int KneeSaturationValue { get; set; }
}
