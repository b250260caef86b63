using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A control slot was clicked: toggle control of the camera with this MAC in the selected group.
/// </summary>
public class SelectedCameraControlChangedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
}
