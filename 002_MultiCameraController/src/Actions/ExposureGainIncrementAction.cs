using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The gain + button was clicked: one step up from the controlled camera's current gain.
/// </summary>
public class ExposureGainIncrementAction : IAction
{
}
