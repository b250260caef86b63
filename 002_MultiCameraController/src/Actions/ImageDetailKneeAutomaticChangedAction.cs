using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Automatic knee was switched on or off for the controlled camera.
/// </summary>
public class ImageDetailKneeAutomaticChangedAction : IAction
{
    public ImageDetail.KneeAutomatic Automatic { get; set; }
}
