using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Actions;

/// <summary>
/// Iris auto/manual was toggled on the exposure panel.
/// </summary>
public class ExposureIrisModeChangedAction : IAction
{
    public IrisMode Mode { get; set; }
}
