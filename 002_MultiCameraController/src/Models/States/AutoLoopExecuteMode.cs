namespace MultiCameraController.Models.States;

/// <summary>
/// How the camera runs its auto loop.
/// </summary>
public enum AutoLoopExecuteMode
{
    Normal,
    Periodical,
}
