using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A base ISO entry was picked in the exposure detail panel; the value is the camera's own text (auto, iso800_12db, ...).
/// </summary>
public class ExposureBaseIsoChangedAction : IAction
{
    public string BaseIsoValue { get; set; } = string.Empty;
}
