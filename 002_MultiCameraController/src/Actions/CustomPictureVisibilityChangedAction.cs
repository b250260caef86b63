using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The custom picture panel was shown or hidden in the operation area.
/// </summary>
public class CustomPictureVisibilityChangedAction : IAction
{
    public bool IsVisible { get; set; }
}
