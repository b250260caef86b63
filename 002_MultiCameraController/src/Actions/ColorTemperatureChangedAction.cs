using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A colour temperature (kelvin, from the camera's list) was chosen for the controlled camera.
/// </summary>
public class ColorTemperatureChangedAction : IAction
{
    public int Value { get; set; }
}
