namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's exposure settings, as it reports them.
/// </summary>
public class Exposure
{
    public enum ShootingMode
    {
        FullAuto,
        Auto,
        Tv,
        Av,
        Manual,
        Portrait,
        Sports,
        Lowlight,
        Spotlight,
    }

    public ShootingMode CurrentShootingMode { get; set; }
}
