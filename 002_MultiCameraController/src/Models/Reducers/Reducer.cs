/*
 * Computes each next State by handing every slice, with the action, to its own reducer and
 * assembling a new State from the results. The information slice is reduced first, and both auto
 * loop slices are derived from that result alone, without the action. Cameras and group entries
 * are matched by MAC address. Changes to one camera go through a clone-and-compare step, and most
 * group-list changes rewrite only the selected group.
 */
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// Computes the program's next state from the current state and an action. Every action rebuilds
/// every slice; a member the action does not touch comes back through Unchanged, and a changed
/// member holds a new entity instance.
/// </summary>
public sealed partial class Reducer
{
    public State Reduce(State state, IAction action)
    {
        // Reduced once and shared: InformationState and the two auto loop reducers all read this
        // same result, so the auto loop slices follow the information produced by this very
        // action.
        var information = ReduceInformationState(state.InformationState, action);
        return new State
        {
            ApplicationState = ReduceApplicationState(state.ApplicationState, action),
            InformationState = information,
            AutoLoopConfigState = ReduceAutoLoopConfigState(information),
            AutoLoopInfoState = ReduceAutoLoopInfoState(information),
            VideoState = ReduceVideoState(state.VideoState, action),
            MetaDataState = ReduceMetaDataState(state.MetaDataState, action),
        };
    }

    private ApplicationState ReduceApplicationState(ApplicationState state, IAction action)
    {
        // For each direction or icon flag, an explicit change action wins, and only when it is
        // absent does the imported setting supply a value; when both give null, ReduceFlag
        // receives null. GroupList is reduced against state.CameraList.Entity, the camera list
        // from before this action, not the list ReduceCameraList builds in the same call.
        return new ApplicationState
        {
            CameraList = ReduceCameraList(state.CameraList, action),
            CameraManagementListSort = action is CameraManagementListSortChangedAction sort
                ? state.CameraManagementListSort.Changed(sort.ListSortInfomation)
                : state.CameraManagementListSort.Unchanged(),
            Message = action is CameraConnectionFailedAction failed
                ? state.Message.Changed(failed.Message)
                : state.Message.Unchanged(),
            GroupList = ReduceGroupList(state.GroupList, state.CameraList.Entity!, action),
            DisplayType = action is DisplayTypeButtonClickedAction display
                ? state.DisplayType.Changed(display.DisplayType)
                : state.DisplayType.Unchanged(),
            CropOperationList = ReduceCropOperationList(state.CropOperationList, action),
            CurrentCropSizeChangeOperation = action is CropSizeChangeOperationAction size
                ? state.CurrentCropSizeChangeOperation.Changed(size.Scale)
                : state.CurrentCropSizeChangeOperation.Unchanged(),
            CurrentCropSliderOperation = ReduceCurrentCropSliderOperation(state.CurrentCropSliderOperation, action),
            TraceConfigClickMode = action is TraceConfigClickModeButtonClickedAction clickMode
                ? state.TraceConfigClickMode.Changed(clickMode.ClickImageMode)
                : state.TraceConfigClickMode.Unchanged(),
            CameraOperationVisibility = ReduceCameraOperationVisibility(state.CameraOperationVisibility, action),
            CameraOperationTabSelected = ReduceCameraOperationTabSelected(state.CameraOperationTabSelected, action),

            // control settings (Reducer.Settings.cs)
            IsControlSettingWindowOpening = ReduceControlSettingWindowOpening(state.IsControlSettingWindowOpening, action),
            JoystickKeyAssignmentIsButtonCameraControl = ReduceFlag(state.JoystickKeyAssignmentIsButtonCameraControl, (action as JoystickKeyAssignmentCameraControlChangedAction)?.IsCameraControl),
            JoystickKeyAssignmentSelectedDeviceType = ReduceJoystickKeyAssignmentSelectedDeviceType(state, action),
            JoystickKeyAssignmentIsButtonCustom = ReduceJoystickKeyAssignmentIsButtonCustom(state, action),
            FunctionJoystickKeyAssignmentList = ReduceFunctionJoystickKeyAssignmentList(state, action),
            FunctionJoystickKeyAssignmentCustomList = ReduceFunctionJoystickKeyAssignmentCustomList(state, action),
            RawJoystickControllerState = action is JoystickKeyAssignmentJoystickControllerStateAction raw
                ? state.RawJoystickControllerState.Changed(raw.Value)
                : state.RawJoystickControllerState.Unchanged(),
            IsButtonPanDirectionForward = ReduceFlag(state.IsButtonPanDirectionForward, (action as ButtonPanDirectionChangedAction)?.IsDirectionForward ?? ImportedPTDirection(state, action)?.IsButtonPanDirectionForward),
            IsButtonTiltDirectionForward = ReduceFlag(state.IsButtonTiltDirectionForward, (action as ButtonTiltDirectionChangedAction)?.IsDirectionForward ?? ImportedPTDirection(state, action)?.IsButtonTiltDirectionForward),
            IsJoystickPanDirectionForward = ReduceFlag(state.IsJoystickPanDirectionForward, (action as JoystickPanDirectionChangedAction)?.IsDirectionForward ?? ImportedPTDirection(state, action)?.IsJoystickPanDirectionForward),
            IsJoystickTiltDirectionForward = ReduceFlag(state.IsJoystickTiltDirectionForward, (action as JoystickTiltDirectionChangedAction)?.IsDirectionForward ?? ImportedPTDirection(state, action)?.IsJoystickTiltDirectionForward),
            IsJoystickZoomDirectionForward = ReduceFlag(state.IsJoystickZoomDirectionForward, (action as JoystickZoomDirectionChangedAction)?.IsDirectionForward ?? ImportedPTDirection(state, action)?.IsJoystickZoomDirectionForward),
            IsJoystickPtzSpeedDirectionForward = ReduceFlag(state.IsJoystickPtzSpeedDirectionForward, (action as JoystickPtzSpeedDirectionChangedAction)?.IsDirectionForward ?? ImportedPTDirection(state, action)?.IsJoystickPtzSpeedDirectionForward),
            IsVisiblePowerCondition = ReduceFlag(state.IsVisiblePowerCondition, (action as VisiblePowerConditionChangedAction)?.IsVisiblePowerCondition ?? ImportedApplicationConfig(state, action)?.IsVisiblePowerCondition),
            IsVisibleAudioLevelCondition = ReduceFlag(state.IsVisibleAudioLevelCondition, (action as VisibleAudioLevelConditionChangedAction)?.IsVisibleAudioLevelCondition ?? ImportedApplicationConfig(state, action)?.IsVisibleAudioLevelCondition),
            ImportConfig = ReduceImportConfig(state.ImportConfig, action),
            DoesExportSuccess = action is ExportFileWrittenAction written
                ? state.DoesExportSuccess.Changed(written.IsSuccess)
                : state.DoesExportSuccess.Unchanged(),

            // joystick (Reducer.Joystick.cs)
            PresetPageNumber = ReducePresetPageNumber(state.PresetPageNumber, action),
            SpeedMode = state.SpeedMode.Unchanged(),
            ShotMode = state.ShotMode.Unchanged(),
            ShotSpeed = state.ShotSpeed.Unchanged(),
            ShotTime = state.ShotTime.Unchanged(),
        };
    }

    /// <summary>
    /// Returns the camera list for the action, labelling the change Increased, Decreased or
    /// ValueChanged.
    /// </summary>
    private DetectChanged<List<Camera>> ReduceCameraList(DetectChanged<List<Camera>> current, IAction action)
    {
        var cameras = current.Entity!;
        switch (action)
        {
            // Must precede the next case, which has no guard and would otherwise also take a
            // connection that replaces nothing. A new camera goes to the end of the list.
            case CameraConnectedAction a when a.ReplacedMacAddress == null:
                return current.Changed(cameras.Append(a.Camera).ToList(), ChangeType.Increased);

            // A connection that replaces a MAC swaps the new camera into the old one's position,
            // so list order is kept.
            case CameraConnectedAction a:
                return current.Changed(cameras.Select(c => c.MacAddress == a.ReplacedMacAddress ? a.Camera : c).ToList(), ChangeType.ValueChanged);

            // The guard sends a delete for an unknown MAC to the default case, so the list comes
            // back Unchanged instead of being reported as Decreased.
            case DeleteCameraButtonClickedAction a when cameras.Any(c => c.MacAddress == a.MacAddress):
                return current.Changed(cameras.Where(c => c.MacAddress != a.MacAddress).ToList(), ChangeType.Decreased);

            case PtSpeedControlModeComboBoxSelectedChangedAction a:
                return ChangeCamera(current, a.MacAddress, c => c.PtSpeedControlMode = a.PtSpeedMode);

            case CameraInformationReceivedAction a:
                // A camera that stops answering leaves Connectable; one that answers again comes back.
                var state = a.Information == null ? CameraState.Disconnected : CameraState.Connectable;
                // For example, null Information turns a Connectable camera Disconnected.
                // ChangeCamera reports Unchanged when the camera already had that state or its MAC
                // is not in the list.
                return ChangeCamera(current, a.MacAddress, c => c.State = state);

            default:
                return current.Unchanged();
        }
    }

    /// <summary>
    /// Changes a copy of the camera with that MAC; the list comes back unchanged when no value
    /// changed.
    /// </summary>
    private static DetectChanged<List<Camera>> ChangeCamera(DetectChanged<List<Camera>> current, string macAddress, System.Action<Camera> change)
    {
        // SingleOrDefault expects each MAC at most once in the list; two matches throw
        // InvalidOperationException.
        var camera = current.Entity!.SingleOrDefault(c => c.MacAddress == macAddress);
        if (camera == null)
        {
            return current.Unchanged();
        }

        // The change runs on the clone, leaving the camera in the current list as it was, so the
        // comparison below has an original to test against.
        var changed = camera.Clone();
        change(changed);
        if (changed.Equals(camera))
        {
            return current.Unchanged();
        }

        // The original is found by reference, so only that entry is swapped and every other camera
        // keeps its instance and position.
        return current.Changed(current.Entity!.Select(c => c == camera ? changed : c).ToList(), ChangeType.ValueChanged);
    }

    /// <summary>
    /// cameras is read only by the select-all case, for each camera's state and whether its control
    /// is enabled.
    /// </summary>
    private DetectChanged<List<Group>> ReduceGroupList(DetectChanged<List<Group>> current, List<Camera> cameras, IAction action)
    {
        switch (action)
        {
            case CameraConnectedAction a when a.ReplacedMacAddress == null:
                // A new camera takes the selected group's first free slot, or none when all are taken.
                return ChangeSelectedGroup(current, list =>
                {
                    // Range is cast to int? so that a full set of slots gives null, which maps to
                    // -1; with plain ints, FirstOrDefault would return 0 and clash with slot 0.
                    // Example: with orders 0, 1 and 3 taken, the new camera gets 2; with all
                    // SlotCount orders taken, it gets -1, which the select-all case treats as
                    // unslotted.
                    var order = Enumerable.Range(0, GroupCamera.SlotCount).Cast<int?>().FirstOrDefault(o => list.All(c => c.Order != o)) ?? -1;
                    return list.Append(new GroupCamera { MacAddress = a.Camera.MacAddress, Order = order }).ToList();
                });

            // A null ReplacedMacAddress also differs from the camera's MAC, which is why the first
            // case must come before this one; a connection under the same MAC falls to default.
            // The replacement is made in every group, keeping the slot order and control flag.
            case CameraConnectedAction a when a.ReplacedMacAddress != a.Camera.MacAddress:
                return current.Changed(current.Entity!.Select(g => new Group
                {
                    IsSelected = g.IsSelected,
                    GroupCameraList = g.GroupCameraList.Select(c => c.MacAddress == a.ReplacedMacAddress
                        ? new GroupCamera { MacAddress = a.Camera.MacAddress, Order = c.Order, DoesControl = c.DoesControl }
                        : c).ToList(),
                }).ToList());

            // Unlike the camera list, there is no guard here: the groups are rebuilt and reported
            // Changed even when no group holds that MAC.
            case DeleteCameraButtonClickedAction a:
                return current.Changed(current.Entity!.Select(g => new Group
                {
                    IsSelected = g.IsSelected,
                    GroupCameraList = g.GroupCameraList.Where(c => c.MacAddress != a.MacAddress).ToList(),
                }).ToList());

            case SelectedCameraControlChangedAction a:
                // The target becomes controlled unless it is the only controlled camera, which is
                // then released.
                return ChangeSelectedGroup(current, list =>
                {
                    var controlled = list.Where(c => c.DoesControl).Select(c => c.MacAddress).ToList();
                    // Examples with target A: controlled [] gives true; [A] gives false, so A is
                    // released; [B] or [A, B] gives true. Other cameras' flags are left alone.
                    var doesControl = controlled.Count == 0 || controlled.Any(m => m != a.MacAddress);
                    return list.Select(c => c.MacAddress == a.MacAddress ? WithControl(c, doesControl) : c).ToList();
                });

            // A camera missing from the list, or with Order -1, loses control.
            case AllControlCameraSelectionSelectedAction:
                // Controls exactly the slotted cameras that are connectable and enabled.
                return ChangeSelectedGroup(current, list => list.Select(c => WithControl(c, c.Order >= 0
                    && cameras.Any(camera => camera.MacAddress == c.MacAddress && camera.State == CameraState.Connectable && camera.IsControlEnabled))).ToList());

            case ControlCameraSelectionClearClickedAction:
                return ChangeSelectedGroup(current, list => list.Select(c => WithControl(c, false)).ToList());

            // SelectNeighbourCamera gets -1 here and 1 for the right-hand action, working on the
            // selected group's list with the cameras passed in.
            case JoystickLeftCameraSelectOperationAction:
                return ChangeSelectedGroup(current, list => SelectNeighbourCamera(list, cameras, -1));

            case JoystickRightCameraSelectOperationAction:
                return ChangeSelectedGroup(current, list => SelectNeighbourCamera(list, cameras, 1));

            default:
                return current.Unchanged();
        }
    }

    /// <summary>
    /// Only groups with IsSelected get a new Group, and the others are kept by reference. The
    /// result is reported Changed even if change returns the same entries.
    /// </summary>
    private static DetectChanged<List<Group>> ChangeSelectedGroup(DetectChanged<List<Group>> current, System.Func<List<GroupCamera>, List<GroupCamera>> change)
    {
        return current.Changed(current.Entity!
            .Select(g => g.IsSelected ? new Group { IsSelected = true, GroupCameraList = change(g.GroupCameraList) } : g)
            .ToList());
    }

    private static GroupCamera WithControl(GroupCamera camera, bool doesControl)
    {
        // Returning the same instance when the flag already matches keeps untouched entries
        // identical by reference.
        return camera.DoesControl == doesControl
            ? camera
            : new GroupCamera { MacAddress = camera.MacAddress, Order = camera.Order, DoesControl = doesControl };
    }
}
