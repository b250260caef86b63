using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The recording command was switched on or off (recording panel).
/// </summary>
public class RecordingCommandChangedAction : IAction
{
    public MediaRecordingCommand Mode { get; set; }
}
