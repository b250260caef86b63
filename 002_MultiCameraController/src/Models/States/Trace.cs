namespace MultiCameraController.Models.States;

/// <summary>
/// One of the camera's trace slots, as it reports it. The thumbnail image is the Thumbnail
/// extension (TraceThumbnail), so this class holds no WPF type and its JSON reading loads no WPF.
/// </summary>
public class Trace
{
    public int Number { get; set; }

    public bool IsRecord { get; set; }

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// The thumbnail image as base64, or null when the camera has none for this trace.
    /// </summary>
    public string? ThumbnailData { get; set; }
}
