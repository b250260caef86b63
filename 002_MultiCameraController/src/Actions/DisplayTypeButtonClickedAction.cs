using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The image wall's layout was chosen.
/// </summary>
public class DisplayTypeButtonClickedAction : IAction
{
    public ImageDisplayType DisplayType { get; set; }
}
