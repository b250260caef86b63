using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A shutter speed (the denominator of 1/n) of the camera's list was chosen.
/// </summary>
public class ExposureShutterSpeedChangedAction : IAction
{
    public int ShutterSpeedValue { get; set; }
}
