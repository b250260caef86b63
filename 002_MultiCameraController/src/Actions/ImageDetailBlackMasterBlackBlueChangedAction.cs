using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The black blue was changed for the controlled camera.
/// </summary>
public class ImageDetailBlackMasterBlackBlueChangedAction : IAction
{
    public int BlackMasterBlackBlueValue { get; set; }
}
