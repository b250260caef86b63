using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The media recording panel was shown or hidden in the operation area.
/// </summary>
public class MediaRecordingOperationVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
