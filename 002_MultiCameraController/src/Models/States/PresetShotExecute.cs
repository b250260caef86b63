namespace MultiCameraController.Models.States;

/// <summary>
/// How one camera recalls a preset: as a shot with this speed or time value, or plainly.
/// </summary>
public class PresetShotExecute
{
    public bool CanShotExecute { get; set; }

    public int ShotValue { get; set; }
}
