using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The protection of the custom picture preset with this number was switched on or off (custom
/// picture panel).
/// </summary>
public class CustomPictureProtectChangeAction : IAction
{
    public int Value { get; set; }

    public CustomPictureProtectMode Mode { get; set; }
}
