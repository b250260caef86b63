using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image was clicked to stop tracking the subject.
/// </summary>
public class StopFocusTrackingClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
}
