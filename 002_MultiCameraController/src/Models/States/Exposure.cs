using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's exposure settings, as it reports them.
/// </summary>
public class Exposure
{
    public enum ShootingMode
    {
        FullAuto,
        Auto,
        Tv,
        Av,
        Manual,
        Portrait,
        Sports,
        Lowlight,
        Spotlight,
    }

    public enum GainMode
    {
        Auto,
        Normal,
    }

    /// <summary>
    /// Normal steps through the camera's gain list; Fine sets the gain freely within its range.
    /// </summary>
    public enum GainIncrement
    {
        Normal,
        Fine,
    }

    public enum IsoMode
    {
        Auto,
        Normal,
    }

    public enum IrisMode
    {
        Auto,
        Normal,
    }

    /// <summary>
    /// Whether the iris is given as an F-number or as a T value.
    /// </summary>
    public enum IrisFTMode
    {
        FNo,
        TValue,
    }

    public enum NdFilterMode
    {
        Auto,
        Normal,
    }

    public enum ShutterSpeedMode
    {
        Auto,
        Speed,
        Slow,
        ClearScan,
        SpeedAndSlow,
        Angle,
        Off,
    }

    /// <summary>
    /// The F-number and ND filter the camera combines for one iris step while ND is automatic.
    /// </summary>
    public class FnoNdPair
    {
        public double Fno { get; set; }

        public int NdFilter { get; set; }
    }

    public List<ShootingMode> ShootingModeList { get; set; } = new();

    public ShootingMode CurrentShootingMode { get; set; }

    public double ExposureCompensationCurrentValue { get; set; }

    public double ExposureCompensationMinValue { get; set; }

    public double ExposureCompensationMaxValue { get; set; }

    public bool CanUseIsoGainMode { get; set; }

    public IsoGainMode CurrentIsoGainMode { get; set; }

    public GainMode CurrentGainMode { get; set; }

    public double GainValue { get; set; }

    public double GainMinValue { get; set; }

    public double GainMaxValue { get; set; }

    public List<double> GainList { get; set; } = new();

    public bool CanUseGainIncrement { get; set; }

    public bool CanUseGainList { get; set; }

    public GainIncrement CurrentGainIncrement { get; set; }

    public IsoMode CurrentIsoMode { get; set; }

    public List<int> IsoList { get; set; } = new();

    public int IsoValue { get; set; }

    public IrisMode CurrentIrisMode { get; set; }

    public IrisFTMode CurrentIrisFTMode { get; set; }

    public List<double> IrisList { get; set; } = new();

    public List<double> IrisTValueList { get; set; } = new();

    public double IrisValue { get; set; }

    public double IrisTValue { get; set; }

    public bool CanUseIrisShift { get; set; }

    public bool CanUseIrisTShift { get; set; }

    /// <summary>
    /// Keyed by the iris value times 100, rounded.
    /// </summary>
    public Dictionary<int, FnoNdPair> DiaphragmToFnoNdCombinationList { get; set; } = new();

    public NdFilterMode CurrentNdFilterMode { get; set; }

    public List<int> NdFilterList { get; set; } = new();

    public int NdFilterValue { get; set; }

    public List<ShutterSpeedMode> ShutterSpeedModeList { get; set; } = new();

    public ShutterSpeedMode CurrentShutterSpeedMode { get; set; }

    public List<int> ShutterSpeedList { get; set; } = new();

    public int ShutterSpeedValue { get; set; }

    public List<double> AngleList { get; set; } = new();

    public double AngleValue { get; set; }

    public double ClearScanValue { get; set; }

    public double ClearScanMinValue { get; set; }

    public double ClearScanMaxValue { get; set; }
}
