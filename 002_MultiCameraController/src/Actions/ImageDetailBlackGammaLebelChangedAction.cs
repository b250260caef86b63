using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The black gamma level was changed for the controlled camera.
/// </summary>
public class ImageDetailBlackGammaLebelChangedAction : IAction
{
    public int BlackGammaLebelValue { get; set; }
}
