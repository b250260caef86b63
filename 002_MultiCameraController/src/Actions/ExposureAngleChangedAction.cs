using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A shutter angle of the camera's angle list was chosen.
/// </summary>
public class ExposureAngleChangedAction : IAction
{
    public double AngleValue { get; set; }
}
