namespace MultiCameraController.Models.States;

/// <summary>
/// What a camera reports about its presets, read when the joystick recalls one.
/// </summary>
public partial class CameraInformation
{
    public DetectChanged<PresetList> PresetList { get; set; } = new() { Entity = new PresetList() };

    /// <summary>
    /// Whether the camera can recall a preset at a given speed or within a given time (a shot).
    /// </summary>
    public DetectChanged<bool> CanUseShot { get; set; } = new();

    public DetectChanged<PresetShotMinMax> ShotMinMax { get; set; } = new() { Entity = new PresetShotMinMax() };
}
