namespace MultiCameraController.Models.States;

/// <summary>
/// What the camera's auto loop is doing.
/// </summary>
public enum AutoLoopExecuteState
{
    Ready,
    Running,
    Stop,
    Stopping,
}
