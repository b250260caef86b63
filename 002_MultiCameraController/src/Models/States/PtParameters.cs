namespace MultiCameraController.Models.States;

/// <summary>
/// The directions of one pan/tilt move.
/// </summary>
public class PtParameters
{
    public PanParameter PanParameter { get; set; }

    public TiltParameter TiltParameter { get; set; }
}
