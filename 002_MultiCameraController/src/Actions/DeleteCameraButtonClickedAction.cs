using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Delete the registered camera with this MAC.
/// </summary>
public class DeleteCameraButtonClickedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
}
