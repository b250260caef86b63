namespace MultiCameraController.Models.States;

/// <summary>
/// The direction of a zoom move.
/// </summary>
public enum ZoomParameter
{
    Stop,
    Tele,
    Wide,
}
