using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Actions;

/// <summary>
/// ND filter auto/manual was toggled on the exposure panel.
/// </summary>
public class ExposureNdFilterModeChangedAction : IAction
{
    public NdFilterMode Mode { get; set; }
}
