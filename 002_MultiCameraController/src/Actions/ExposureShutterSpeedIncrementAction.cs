using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The shutter speed + button was clicked: the next entry of the camera's shutter speed list.
/// </summary>
public class ExposureShutterSpeedIncrementAction : IAction
{
}
