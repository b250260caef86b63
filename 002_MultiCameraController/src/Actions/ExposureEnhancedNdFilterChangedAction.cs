using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Enhanced ND on/off was toggled in the exposure detail panel (3200 on, 0 off).
/// </summary>
public class ExposureEnhancedNdFilterChangedAction : IAction
{
    public int Value { get; set; }
}
