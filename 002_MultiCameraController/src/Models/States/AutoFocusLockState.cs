namespace MultiCameraController.Models.States;

/// <summary>
/// Whether the camera holds its AF lock.
/// </summary>
public enum AutoFocusLockState
{
    Off,
    On,
}
