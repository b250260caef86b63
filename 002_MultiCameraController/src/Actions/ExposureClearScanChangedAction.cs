using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A clear scan value was set with its slider.
/// </summary>
public class ExposureClearScanChangedAction : IAction
{
    public double ClearScanValue { get; set; }
}
