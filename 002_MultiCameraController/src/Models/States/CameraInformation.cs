namespace MultiCameraController.Models.States;

/// <summary>
/// What one camera reports. Each member is read from the camera's information document under
/// its own name, as System.Text.Json writes the entity type.
/// </summary>
public partial class CameraInformation
{
    public DetectChanged<bool> CanUsePTControl { get; set; } = new();
}
