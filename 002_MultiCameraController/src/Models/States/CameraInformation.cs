namespace MultiCameraController.Models.States;

/// <summary>
/// What one camera reports. Each member is read from the camera's information document under
/// its own name, as System.Text.Json writes the entity type. Members read by one area only are
/// in that area's part of this class.
/// </summary>
public partial class CameraInformation
{
    public DetectChanged<bool> CanUsePTControl { get; set; } = new();

    public DetectChanged<Exposure> Exposure { get; set; } = new() { Entity = new Exposure() };

    public DetectChanged<InfraredState> InfraredMode { get; set; } = new();

    public DetectChanged<bool> ColorbarMode { get; set; } = new();

    public DetectChanged<bool> IsMountingLens { get; set; } = new();

    public DetectChanged<CustomPicture> CustomPicture { get; set; } = new() { Entity = new CustomPicture() };

    public DetectChanged<Focus> Focus { get; set; } = new() { Entity = new Focus() };
}
