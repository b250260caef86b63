using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// A group of registered cameras; the selected group's cameras fill the control slots.
/// </summary>
public class Group
{
    public bool IsSelected { get; set; }

    public List<GroupCamera> GroupCameraList { get; set; } = new();
}
