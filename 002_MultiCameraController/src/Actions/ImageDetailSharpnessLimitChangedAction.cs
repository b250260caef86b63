using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The sharpness limit was changed for the controlled camera.
/// </summary>
public class ImageDetailSharpnessLimitChangedAction : IAction
{
    public int SharpnessLimitValue { get; set; }
}
