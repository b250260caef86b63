using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// One camera's auto loop settings, as it reports them.
/// </summary>
public class AutoLoopConfig
{
    public DetectChanged<bool> IsExecuteAutoLoop { get; set; } = new();

    /// <summary>
    /// The loop last chosen, 1 to 5.
    /// </summary>
    public DetectChanged<int> LastUsedLoopNo { get; set; } = new();

    /// <summary>
    /// The loops' names, keyed by loop number (1 to 5).
    /// </summary>
    public DetectChanged<Dictionary<int, string>> LoopNameList { get; set; } = new() { Entity = new Dictionary<int, string>() };
}
