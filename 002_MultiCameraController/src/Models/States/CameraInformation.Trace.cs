using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The trace and auto loop readings. The reducer copies the auto loop ones into
/// AutoLoopConfigState and AutoLoopInfoState.
/// </summary>
public partial class CameraInformation
{
    public DetectChanged<TraceList> TraceList { get; set; } = new() { Entity = new TraceList() };

    public DetectChanged<bool> CanUseTraceThumbnail { get; set; } = new();

    public DetectChanged<bool> IsExecuteAutoLoop { get; set; } = new();

    public DetectChanged<int> LastUsedLoopNo { get; set; } = new();

    public DetectChanged<Dictionary<int, string>> LoopNameList { get; set; } = new() { Entity = new Dictionary<int, string>() };

    public DetectChanged<AutoLoopRunnable> AutoLoopRunnable { get; set; } = new() { Entity = new AutoLoopRunnable() };

    public DetectChanged<AutoLoopExecuteState> AutoLoopExecuteStatus { get; set; } = new();

    public DetectChanged<AutoLoopExecuteMode> AutoLoopExecuteMode { get; set; } = new();
}
