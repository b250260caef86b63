using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// An iris value was chosen: an F-number or a T value, as the camera's current F/T mode says.
/// </summary>
public class ExposureIrisChangedAction : IAction
{
    public double IrisValue { get; set; }
}
