namespace MultiCameraController.Models.States;

/// <summary>
/// One camera's latest metadata; null until the camera reported some.
/// </summary>
public class MetaDataInfo
{
    public DetectChanged<MetaData> MetaData { get; set; } = new();
}
