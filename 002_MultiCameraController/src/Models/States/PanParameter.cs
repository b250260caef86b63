namespace MultiCameraController.Models.States;

/// <summary>
/// The direction of a pan move.
/// </summary>
public enum PanParameter
{
    Stop,
    Left,
    Right,
}
