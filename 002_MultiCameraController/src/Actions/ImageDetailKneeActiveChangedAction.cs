using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Knee was switched on or off for the controlled camera.
/// </summary>
public class ImageDetailKneeActiveChangedAction : IAction
{
    public ImageDetail.KneeActive Active { get; set; }
}
