using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The iris + button was clicked: the next entry of the camera's iris list, or an iris shift at its end.
/// </summary>
public class ExposureIrisIncrementAction : IAction
{
}
