using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// An ISO value of the camera's ISO list was chosen.
/// </summary>
public class ExposureIsoChangedAction : IAction
{
    public int IsoValue { get; set; }
}
