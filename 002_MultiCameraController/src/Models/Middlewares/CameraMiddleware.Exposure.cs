using System;
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// The exposure panels' commands: each goes to the single controlled camera of the selected
/// group and sets the member of its document that the panel reads back.
/// </summary>
public partial class CameraMiddleware
{
    /// <summary>
    /// The step of the ± buttons for values the camera reports as a range, not a list (free gain,
    /// clear scan).
    /// </summary>
    private const double ExposureRangeStep = 1.0;

    partial void ExposureCommands(State state, IAction action, List<CameraCommand> commands)
    {
        var info = SingleControlledInformation(state, out var mac);
        if (info == null)
        {
            return;
        }

        var exposure = info.Exposure.Entity!;
        void Set(string name, object? value) => commands.Add(new CameraCommand(mac, name, value));
        switch (action)
        {
            case ShootingModeChangedAction a:
                Set("Exposure.CurrentShootingMode", a.Mode);
                break;
            case ExposureCompensationChangedAction a:
                Set("Exposure.ExposureCompensationCurrentValue", a.ExposureCompensationValue);
                break;
            case ExposureGainModeChangedAction a:
                Set("Exposure.CurrentGainMode", a.Mode);
                break;
            case ExposureGainChangedAction a:
                Set("Exposure.GainValue", a.GainValue);
                break;
            case ExposureGainDecrementAction:
            case ExposureGainIncrementAction:
                var up = action is ExposureGainIncrementAction;
                // The gain list is stepped through when the panel shows it (the panel's own rule);
                // otherwise the gain moves by one step within its range.
                if (exposure.CanUseGainIncrement && exposure.CurrentGainIncrement == GainIncrement.Normal && exposure.CanUseGainList)
                {
                    SetNeighbour(Set, "Exposure.GainValue", exposure.GainList, exposure.GainValue, up);
                }
                else
                {
                    Set("Exposure.GainValue", Math.Clamp(exposure.GainValue + (up ? ExposureRangeStep : -ExposureRangeStep), exposure.GainMinValue, exposure.GainMaxValue));
                }

                break;
            case ExposureIsoModeChangedAction a:
                Set("Exposure.CurrentIsoMode", a.Mode);
                break;
            case ExposureIsoChangedAction a:
                Set("Exposure.IsoValue", a.IsoValue);
                break;
            case ExposureIsoDecrementAction:
            case ExposureIsoIncrementAction:
                SetNeighbour(Set, "Exposure.IsoValue", exposure.IsoList, exposure.IsoValue, action is ExposureIsoIncrementAction);
                break;
            case ExposureIrisModeChangedAction a:
                Set("Exposure.CurrentIrisMode", a.Mode);
                break;
            case ExposureIrisChangedAction a:
                Set(exposure.CurrentIrisFTMode == IrisFTMode.FNo ? "Exposure.IrisValue" : "Exposure.IrisTValue", a.IrisValue);
                break;
            case ExposureIrisDecrementAction:
            case ExposureIrisIncrementAction:
                var isFNo = exposure.CurrentIrisFTMode == IrisFTMode.FNo;
                var increment = action is ExposureIrisIncrementAction;
                // Past either end of the list the camera shifts the iris itself, where it can.
                if (!SetNeighbour(Set, isFNo ? "Exposure.IrisValue" : "Exposure.IrisTValue", isFNo ? exposure.IrisList : exposure.IrisTValueList, isFNo ? exposure.IrisValue : exposure.IrisTValue, increment)
                    && (isFNo ? exposure.CanUseIrisShift : exposure.CanUseIrisTShift))
                {
                    Set("IrisShift", increment ? "Increment" : "Decrement");
                }

                break;
            case ExposureNdFilterModeChangedAction a:
                Set("Exposure.CurrentNdFilterMode", a.Mode);
                break;
            case ExposureNdFilterChangedAction a:
                Set("Exposure.NdFilterValue", a.NdFilter);
                break;
            case ExposureShutterSpeedModeChangedAction a:
                Set("Exposure.CurrentShutterSpeedMode", a.Mode);
                break;
            case ExposureShutterSpeedChangedAction a:
                Set("Exposure.ShutterSpeedValue", a.ShutterSpeedValue);
                break;
            case ExposureShutterSpeedDecrementAction:
            case ExposureShutterSpeedIncrementAction:
                SetNeighbour(Set, "Exposure.ShutterSpeedValue", exposure.ShutterSpeedList, exposure.ShutterSpeedValue, action is ExposureShutterSpeedIncrementAction);
                break;
            case ExposureAngleChangedAction a:
                Set("Exposure.AngleValue", a.AngleValue);
                break;
            case ExposureAngleDecrementAction:
            case ExposureAngleIncrementAction:
                SetNeighbour(Set, "Exposure.AngleValue", exposure.AngleList, exposure.AngleValue, action is ExposureAngleIncrementAction);
                break;
            case ExposureClearScanChangedAction a:
                Set("Exposure.ClearScanValue", a.ClearScanValue);
                break;
            case ExposureClearScanDecrementAction:
            case ExposureClearScanIncrementAction:
                Set("Exposure.ClearScanValue", Math.Clamp(exposure.ClearScanValue + (action is ExposureClearScanIncrementAction ? ExposureRangeStep : -ExposureRangeStep), exposure.ClearScanMinValue, exposure.ClearScanMaxValue));
                break;
            case ExposureBaseIsoChangedAction a:
                Set("BaseIsoValue", a.BaseIsoValue);
                break;
            case ExposureInfraredModeChangedAction a:
                Set("InfraredMode", a.Mode);
                break;
            case ExposureEnhancedNdFilterChangedAction a:
                Set("EnhancedNdFilterValue", a.Value);
                break;
        }
    }

    /// <summary>
    /// Sets the list entry next to the current value (a value missing from the list counts as
    /// its first entry, where the panel shows it); false when there is none in that direction.
    /// </summary>
    private static bool SetNeighbour<T>(Action<string, object?> set, string name, List<T> list, T current, bool up)
    {
        var index = Math.Max(list.IndexOf(current), 0) + (up ? 1 : -1);
        if (index < 0 || index >= list.Count)
        {
            return false;
        }

        set(name, list[index]);
        return true;
    }
}
