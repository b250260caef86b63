using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A registered camera was edited: read its information anew.
/// </summary>
public class ReconnectedCameraAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
}
