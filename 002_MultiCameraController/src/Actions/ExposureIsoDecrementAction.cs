using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The ISO − button was clicked: the previous entry of the camera's ISO list.
/// </summary>
public class ExposureIsoDecrementAction : IAction
{
}
