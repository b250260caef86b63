using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Show or hide the audio level icon over the video.
/// </summary>
public class VisibleAudioLevelConditionChangedAction : IAction
{
    public bool IsVisibleAudioLevelCondition { get; set; }
}
