using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The shutter speed − button was clicked: the previous entry of the camera's shutter speed list.
/// </summary>
public class ExposureShutterSpeedDecrementAction : IAction
{
}
