using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Prepare was clicked for trace Number (1-10): the cameras in TraceInfo (key: MAC, the
/// controlled ones) move to that trace's start.
/// </summary>
public class PrepareTraceClickedAction : IAction
{
    public int Number { get; set; }
    public Dictionary<string, TraceList> TraceInfo { get; set; } = new();
}
