using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The black gamma range was changed for the controlled camera.
/// </summary>
public class ImageDetailBlackGammaRangeChangedAction : IAction
{
    public int BlackGammaRangeValue { get; set; }
}
