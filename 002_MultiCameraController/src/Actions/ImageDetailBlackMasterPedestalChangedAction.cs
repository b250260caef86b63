using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The black master pedestal was changed for the controlled camera.
/// </summary>
public class ImageDetailBlackMasterPedestalChangedAction : IAction
{
    public int BlackMasterPedestalValue { get; set; }
}
