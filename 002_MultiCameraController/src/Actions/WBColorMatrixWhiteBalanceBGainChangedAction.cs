using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The colour matrix B gain was changed for the controlled camera.
/// </summary>
public class WBColorMatrixWhiteBalanceBGainChangedAction : IAction
{
    public int WhiteBalanceBGainValue { get; set; }
}
