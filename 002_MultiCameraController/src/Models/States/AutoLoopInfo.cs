namespace MultiCameraController.Models.States;

/// <summary>
/// One camera's auto loop run status, as it reports it.
/// </summary>
public class AutoLoopInfo
{
    public DetectChanged<AutoLoopRunnable> Runnable { get; set; } = new() { Entity = new AutoLoopRunnable() };

    public DetectChanged<AutoLoopExecuteState> ExecuteStatus { get; set; } = new();

    public DetectChanged<AutoLoopExecuteMode> ExecuteMode { get; set; } = new();
}
