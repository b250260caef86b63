/*
 * Holds one camera's auto-track settings, with each value wrapped in a DetectChanged<T> whose
 * Entity carries the actual setting. Instances are stored per camera name in
 * AutoTrackConfigState's table.
 */
using System.Collections.Generic;

namespace MultiCameraController.Models.States;

public class AutoTrackConfig
{
    public DetectChanged<bool> IsExecuteAutoTrack { get; set; } = new();

    /// <summary>
    /// TargetPosition starts with a new AutoTrackTargetPosition at (0, 0), so its Entity is never
    /// null at first. AutoTrackTargetPosition compares by value, so two separate positions with
    /// equal coordinates count as equal.
    /// </summary>
    public DetectChanged<AutoTrackTargetPosition> TargetPosition { get; set; } = new()
    {
        Entity = new AutoTrackTargetPosition()
    };

    /// <summary>
    /// The IsLimit and IsFixed flags all start explicitly false. Properties created with a bare
    /// new() keep whatever default DetectChanged gives its Entity.
    /// </summary>
    public DetectChanged<bool> IsLimitTargetPosition { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> ZoomControlEnable { get; set; } = new();

    public DetectChanged<bool> IsLimitZoomControlEnable { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<int> TargetSizeLevel { get; set; } = new();

    public DetectChanged<bool> IsLimitTargetSizeLevel { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> IsFixedValueTargetSizeLevel { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> AutoZoomEnable { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> IsLimitAutoZoomEnable { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<int> Sensitivity { get; set; } = new();

    public DetectChanged<bool> IsLimitSensitivity { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> IsFixedValueSensitivity { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> IsLimitSilhouetteDisplay { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> TrackingEnable { get; set; } = new();

    public DetectChanged<int> ValidateErrorCount { get; set; } = new();

    public DetectChanged<int> CurrentSettingSetNo { get; set; } = new();

    /// <summary>
    /// Property initializers run for each new AutoTrackConfig, so every instance gets its own empty
    /// dictionary rather than sharing one.
    /// </summary>
    public DetectChanged<Dictionary<int, string>> SettingSetList { get; set; } = new()
    {
        Entity = new Dictionary<int, string>()
    };

    public DetectChanged<bool> IsLimitSettingSet { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> IsFixedSettingSet { get; set; } = new()
    {
        Entity = false
    };

    /// <summary>
    /// Starts with the five set numbers "1" to "5" as strings, separate from the int-keyed
    /// SettingSetList dictionary.
    /// </summary>
    public DetectChanged<string[]> CurrentSettingSetList { get; set; } = new()
    {
        Entity = ["1", "2", "3", "4", "5"]
    };

    public DetectChanged<bool> IsGetCapabilitySupportCamera { get; set; } = new();

    public DetectChanged<bool> IsLimitSelectAutoTracking { get; set; } = new()
    {
        Entity = false
    };

    public DetectChanged<bool> IsLimitControlSilhouette { get; set; } = new()
    {
        Entity = false
    };

    /// <summary>
    /// Starts as an empty string rather than null.
    /// </summary>
    public DetectChanged<string> LastUpdateTimeOfLimit { get; set; } = new()
    {
        Entity = string.Empty
    };
}
