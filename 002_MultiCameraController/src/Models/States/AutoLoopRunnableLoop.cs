namespace MultiCameraController.Models.States;

/// <summary>
/// Whether the camera can run loop Number now.
/// </summary>
public class AutoLoopRunnableLoop
{
    public int Number { get; set; }

    public bool IsExecutable { get; set; }
}
