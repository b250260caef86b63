/*
 * Reducers for the operation area's panel visibility and selected tab, plus two auto loop tables
 * derived from the information state. Visibility is cloned before a single flag is set, so the
 * previous state object stays intact. Both auto loop tables are rebuilt on every call from
 * InformationState and keyed by MAC address. They carry the camera information's DetectChanged
 * members as they are, so their change marks follow those set by the information reducer.
 */
using System;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// The operation area's panel visibility and selected tab, and the cameras' auto loop settings
/// and status (read off their information).
/// </summary>
public sealed partial class Reducer
{
    private static DetectChanged<CameraOperationVisibility> ReduceCameraOperationVisibility(DetectChanged<CameraOperationVisibility> current, IAction action)
    {
        // The result is marked changed even when the flag already had the requested value.
        DetectChanged<CameraOperationVisibility> Change(Action<CameraOperationVisibility> change)
        {
            var visibility = current.Entity!.Clone();
            change(visibility);
            return current.Changed(visibility);
        }

        // Each action sets exactly one flag, and any other action leaves the visibility unchanged.
        return action switch
        {
            PtzfOperationVisibilityChangedAction a => Change(v => v.IsPtzfOperationVisible = a.IsVisible),
            PresetOperationVisibilityChangedAction a => Change(v => v.IsPresetOperationVisible = a.IsVisible),
            ExposureOperationVisibilityChangedAction a => Change(v => v.IsExposureOperationVisible = a.IsVisible),
            WhiteBalanceOperationVisibilityChangedAction a => Change(v => v.IsWhiteBalanceOperationVisible = a.IsVisible),
            TraceOperationVisibilityChangedAction a => Change(v => v.IsTraceOperationVisible = a.IsVisible),
            CustomPictureVisibilityChangedAction a => Change(v => v.IsCustomPictureOperationVisible = a.IsVisible),
            WhiteBalanceDetailOperationVisibilityChangedAction a => Change(v => v.IsWhiteBalanceDetailOperationVisible = a.IsVisible),
            ImageDetailOperationVisibilityChangedAction a => Change(v => v.IsImageDetailOperationVisible = a.IsVisible),
            ExposureDetailOperationVisibilityChangedAction a => Change(v => v.IsExposureDetailOperationVisible = a.IsVisible),
            OtherFunctionOperationVisibilityChangedAction a => Change(v => v.IsOtherFunctionOperationVisible = a.IsVisible),
            OSDMenuOperationVisibilityChangedAction a => Change(v => v.IsOSDMenuOperationVisible = a.IsVisible),
            MediaRecordingOperationVisibilityChangedAction a => Change(v => v.IsMediaRecordingOperationVisible = a.IsVisible),
            AssignButtonOperationVisibilityChangedAction a => Change(v => v.IsAssignButtonOperationVisible = a.IsVisible),
            FocusOperationVisibilityChangedAction a => Change(v => v.IsFocusOperationVisible = a.IsVisible),
            CropOperationVisibilityChangedAction a => Change(v => v.IsCropOperationVisible = a.IsVisible),
            PtzfAddOnOperationVisibilityChangedAction a => Change(v => v.IsAddonPtzfOperationVisible = a.IsVisible),
            AutoTrackingOperationVisibilityChangedAction a => Change(v => v.IsAutoTrackingAppOperationVisible = a.IsVisible),
            CropAddOnOperationVisibilityChangedAction a => Change(v => v.IsAddonCropOperationVisible = a.IsVisible),
            AutoLoopOperationVisibilityChangedAction a => Change(v => v.IsAutoLoopAppOperationVisible = a.IsVisible),
            _ => current.Unchanged(),
        };
    }

    private static DetectChanged<CameraOperationTab> ReduceCameraOperationTabSelected(DetectChanged<CameraOperationTab> current, IAction action)
    {
        // Selecting the tab that is already selected still marks it changed.
        return action is CameraOperationTabSelectedChangedAction a
            ? current.Changed(a.CameraOperationTab)
            : current.Unchanged();
    }

    /// <summary>
    /// Each camera's auto loop settings, keyed by MAC, as the camera last reported them (the
    /// members come with their information's change marks).
    /// </summary>
    private static AutoLoopConfigState ReduceAutoLoopConfigState(InformationState information)
    {
        // A new dictionary is built each time, so a camera removed from the information table also
        // disappears from this one.
        return new AutoLoopConfigState
        {
            AutoLoopConfigTable = information.CameraInformationTable.ToDictionary(e => e.Key, e => new AutoLoopConfig
            {
                IsExecuteAutoLoop = e.Value.IsExecuteAutoLoop,
                LastUsedLoopNo = e.Value.LastUsedLoopNo,
                LoopNameList = e.Value.LoopNameList,
            }),
        };
    }

    /// <summary>
    /// Each camera's auto loop status, keyed by MAC, as the camera last reported it.
    /// </summary>
    private static AutoLoopInfoState ReduceAutoLoopInfoState(InformationState information)
    {
        // Runnable, ExecuteStatus and ExecuteMode come from the information's AutoLoopRunnable,
        // AutoLoopExecuteStatus and AutoLoopExecuteMode members.
        return new AutoLoopInfoState
        {
            AutoLoopInfoTable = information.CameraInformationTable.ToDictionary(e => e.Key, e => new AutoLoopInfo
            {
                Runnable = e.Value.AutoLoopRunnable,
                ExecuteStatus = e.Value.AutoLoopExecuteStatus,
                ExecuteMode = e.Value.AutoLoopExecuteMode,
            }),
        };
    }
}
