using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Play was clicked: the cameras in TraceInfo (key: MAC, the controlled ones) whose trace is
/// prepared play it.
/// </summary>
public class MultiplePlayTraceClickedAction : IAction
{
    public Dictionary<string, TraceList> TraceInfo { get; set; } = new();
}
