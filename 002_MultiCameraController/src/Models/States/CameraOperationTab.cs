namespace MultiCameraController.Models.States;

/// <summary>
/// The tabs of the operation area.
/// </summary>
public enum CameraOperationTab
{
    Basic,
    Detail,
    AddOn,
}
