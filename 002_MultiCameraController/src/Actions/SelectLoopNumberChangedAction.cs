using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Auto loop Number (1-5) was chosen for the camera with this MAC.
/// </summary>
public class SelectLoopNumberChangedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public int Number { get; set; }
}
