using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's white balance settings, as it reports them.
/// </summary>
public class WhiteBalance
{
    public enum AWBLock
    {
        Off,
        On,
    }

    public List<WhiteBalanceMode> WhiteBalanceModeList { get; set; } = new();

    public WhiteBalanceMode WhiteBalanceMode { get; set; }

    /// <summary>
    /// The colour temperatures (kelvin) the camera can be set to, in ascending order.
    /// </summary>
    public List<int> ColorTemperatureValueList { get; set; } = new();

    public int ColorTemperatureValue { get; set; }

    public ImageQualityRange KelvinCCValue { get; set; } = new();

    public bool CanUseRBGain { get; set; }

    public ImageQualityRange RGain { get; set; } = new();

    public ImageQualityRange BGain { get; set; } = new();

    public AWBLock AWBLockValue { get; set; }
}
