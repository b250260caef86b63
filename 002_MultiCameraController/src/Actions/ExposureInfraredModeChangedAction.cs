using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Infrared on/off was toggled in the exposure detail panel.
/// </summary>
public class ExposureInfraredModeChangedAction : IAction
{
    public InfraredState Mode { get; set; }
}
