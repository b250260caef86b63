namespace MultiCameraController.Models.States;

/// <summary>
/// Whether a registered camera answers.
/// </summary>
public enum CameraState
{
    Disconnected,
    Connectable
}
