using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// An ND filter value of the camera's ND list was chosen (slider or ± buttons).
/// </summary>
public class ExposureNdFilterChangedAction : IAction
{
    public int NdFilter { get; set; }
}
