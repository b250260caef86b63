using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A gain value was chosen (free slider or an entry of the camera's gain list).
/// </summary>
public class ExposureGainChangedAction : IAction
{
    public double GainValue { get; set; }
}
