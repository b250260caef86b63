namespace MultiCameraController.Models.States;

/// <summary>
/// The direction of a tilt move.
/// </summary>
public enum TiltParameter
{
    Stop,
    Up,
    Down,
}
