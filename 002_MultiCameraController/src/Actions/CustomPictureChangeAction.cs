using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A custom picture preset was chosen, by its number (custom picture panel).
/// </summary>
public class CustomPictureChangeAction : IAction
{
    public int Value { get; set; }
}
