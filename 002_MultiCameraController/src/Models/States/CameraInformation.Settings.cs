namespace MultiCameraController.Models.States;

/// <summary>
/// What a camera reports about saving its settings.
/// </summary>
public partial class CameraInformation
{
    /// <summary>
    /// The outcome of the camera's last settings save, as the camera reports it.
    /// </summary>
    public DetectChanged<ResultSave> CurrentResultSave { get; set; } = new();
}
