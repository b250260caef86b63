using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's trace slots and what its trace function is doing.
/// </summary>
public class TraceList
{
    public List<Trace> Trace { get; set; } = new();

    public TraceState State { get; set; }
}
