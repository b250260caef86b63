using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// What an output of the controlled camera shows was chosen: the overview or a crop.
/// </summary>
public class OutputSourceCropButtonClickedAction : IAction
{
    public int OutputNumber { get; set; }
    public OutputSourceCrop SelectedOutputSourceCrop { get; set; }
}
