using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The shutter angle + button was clicked: the next entry of the camera's angle list.
/// </summary>
public class ExposureAngleIncrementAction : IAction
{
}
