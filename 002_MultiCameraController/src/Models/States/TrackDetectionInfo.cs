namespace MultiCameraController.Models.States;

/// <summary>
/// What auto tracking detected; nothing reads its details yet.
/// </summary>
public class TrackDetectionInfo
{
}
