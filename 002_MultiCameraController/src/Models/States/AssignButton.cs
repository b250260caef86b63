using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's assign buttons, as it reports them: the numbers it has (Min to Max) and the name
/// of the function assigned to each.
/// </summary>
public class AssignButton
{
    public int Min { get; set; }

    public int Max { get; set; }

    public Dictionary<int, string> Name { get; set; } = new();
}
