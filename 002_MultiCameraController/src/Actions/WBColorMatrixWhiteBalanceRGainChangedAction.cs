using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The colour matrix R gain was changed for the controlled camera.
/// </summary>
public class WBColorMatrixWhiteBalanceRGainChangedAction : IAction
{
    public int WhiteBalanceRGainValue { get; set; }
}
