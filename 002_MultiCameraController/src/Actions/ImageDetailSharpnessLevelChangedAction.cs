using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The sharpness level was changed for the controlled camera.
/// </summary>
public class ImageDetailSharpnessLevelChangedAction : IAction
{
    public int SharpnessLevelValue { get; set; }
}
