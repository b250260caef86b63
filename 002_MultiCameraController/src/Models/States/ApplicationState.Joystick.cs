namespace MultiCameraController.Models.States;

/// <summary>
/// The preset recall settings the joystick's preset buttons use.
/// </summary>
public partial class ApplicationState
{
    /// <summary>
    /// The preset page from 1 to 10; preset button N of page P recalls preset (P - 1) * 10 + N.
    /// </summary>
    public DetectChanged<int> PresetPageNumber { get; set; } = new() { Entity = 1 };

    /// <summary>
    /// The speed mode a preset is recalled with.
    /// </summary>
    public DetectChanged<PtSpeedControlMode> SpeedMode { get; set; } = new() { Entity = PtSpeedControlMode.None };

    /// <summary>
    /// Whether a shot recall runs at a speed or within a time.
    /// </summary>
    public DetectChanged<PresetShotMode> ShotMode { get; set; } = new() { Entity = PresetShotMode.None };

    public DetectChanged<int> ShotSpeed { get; set; } = new();

    public DetectChanged<int> ShotTime { get; set; } = new();
}
