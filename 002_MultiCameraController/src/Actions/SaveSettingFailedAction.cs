using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A camera did not answer the request to save its settings.
/// </summary>
public class SaveSettingFailedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
}
