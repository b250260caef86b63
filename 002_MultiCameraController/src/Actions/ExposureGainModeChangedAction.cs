using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Actions;

/// <summary>
/// Gain auto/manual was toggled on the exposure panel.
/// </summary>
public class ExposureGainModeChangedAction : IAction
{
    public GainMode Mode { get; set; }
}
