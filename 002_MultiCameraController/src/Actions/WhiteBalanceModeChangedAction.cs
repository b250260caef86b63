using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A white balance mode was picked for the controlled camera.
/// </summary>
public class WhiteBalanceModeChangedAction : IAction
{
    public WhiteBalanceMode Mode { get; set; }
}
