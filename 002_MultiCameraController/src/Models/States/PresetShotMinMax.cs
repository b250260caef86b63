namespace MultiCameraController.Models.States;

/// <summary>
/// The ranges of a camera's shot recall: speed and time.
/// </summary>
public class PresetShotMinMax
{
    public int MinimumSpeed { get; set; }

    public int MaximumSpeed { get; set; }

    public int MinimumTime { get; set; }

    public int MaximumTime { get; set; }
}
