using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The colour matrix G gain was changed for the controlled camera.
/// </summary>
public class WBColorMatrixWhiteBalanceGGainChangedAction : IAction
{
    public int WhiteBalanceGGainValue { get; set; }
}
