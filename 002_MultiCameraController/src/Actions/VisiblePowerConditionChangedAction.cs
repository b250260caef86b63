using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Show or hide the power icon over the video.
/// </summary>
public class VisiblePowerConditionChangedAction : IAction
{
    public bool IsVisiblePowerCondition { get; set; }
}
