using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The white balance R and B gains were changed together for the controlled camera.
/// </summary>
public class WhiteBalanceRBGainChangedAction : IAction
{
    public int RGainValue { get; set; }

    public int BGainValue { get; set; }
}
