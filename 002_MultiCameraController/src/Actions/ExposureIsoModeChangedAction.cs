using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Actions;

/// <summary>
/// ISO auto/manual was toggled on the exposure panel.
/// </summary>
public class ExposureIsoModeChangedAction : IAction
{
    public IsoMode Mode { get; set; }
}
