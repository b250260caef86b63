using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The exposure compensation slider or its ± buttons set this level on the controlled camera.
/// </summary>
public class ExposureCompensationChangedAction : IAction
{
    public double ExposureCompensationValue { get; set; }
}
