using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The black red was changed for the controlled camera.
/// </summary>
public class ImageDetailBlackMasterBlackRedChangedAction : IAction
{
    public int BlackMasterBlackRedValue { get; set; }
}
