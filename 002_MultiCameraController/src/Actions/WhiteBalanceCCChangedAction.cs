using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The colour compensation (CC) of the kelvin white balance was changed for the controlled camera.
/// </summary>
public class WhiteBalanceCCChangedAction : IAction
{
    public int Value { get; set; }
}
