using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The black gamma point was changed for the controlled camera.
/// </summary>
public class ImageDetailBlackGammaPointChangedAction : IAction
{
    public int BlackGammaPointValue { get; set; }
}
