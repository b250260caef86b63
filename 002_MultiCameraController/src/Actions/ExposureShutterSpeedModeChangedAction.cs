using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Actions;

/// <summary>
/// A shutter mode was picked in the exposure panel's combo box.
/// </summary>
public class ExposureShutterSpeedModeChangedAction : IAction
{
    public ShutterSpeedMode Mode { get; set; }
}
