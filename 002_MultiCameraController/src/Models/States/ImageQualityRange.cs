namespace MultiCameraController.Models.States;

/// <summary>
/// One adjustable image-quality value with the limits the camera allows for it.
/// </summary>
public class ImageQualityRange
{
    public int Min { get; set; }

    public int Max { get; set; }

    public int Value { get; set; }
}
