using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A camera answered a connect: register it, or replace the edited camera.
/// </summary>
public class CameraConnectedAction : IAction
{
    public Camera Camera { get; set; } = new();
    public CameraInformation Information { get; set; } = new();

    /// <summary>
    /// The MAC of the edited camera this one replaces; null when the camera is added.
    /// </summary>
    public string? ReplacedMacAddress { get; set; }
}
