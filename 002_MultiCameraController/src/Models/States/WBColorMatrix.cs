namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's colour matrix white balance gains, as it reports them.
/// </summary>
public class WBColorMatrix
{
    public ImageQualityRange WhiteBalanceRGain { get; set; } = new();

    public ImageQualityRange WhiteBalanceGGain { get; set; } = new();

    public ImageQualityRange WhiteBalanceBGain { get; set; } = new();

    /// <summary>
    /// Whether the camera has a green gain.
    /// </summary>
    public bool CanUseGGain { get; set; }
}
