using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The ISO + button was clicked: the next entry of the camera's ISO list.
/// </summary>
public class ExposureIsoIncrementAction : IAction
{
}
