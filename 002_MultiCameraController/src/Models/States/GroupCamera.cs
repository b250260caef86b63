namespace MultiCameraController.Models.States;

/// <summary>
/// A camera in a group: Order is its 0-based slot, below 0 when it has none.
/// </summary>
public class GroupCamera
{
    public const int SlotCount = 9;

    public string MacAddress { get; set; } = string.Empty;

    public int Order { get; set; }

    public bool DoesControl { get; set; }
}
