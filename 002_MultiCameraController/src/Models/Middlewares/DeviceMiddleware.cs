/*
 * A Redux middleware that, once a MainWindowLoadedAction passes through it, polls a joystick on a
 * 100 ms WPF timer and turns what changed into store actions. On each tick it reads the store
 * state. While the control setting window is open, it forwards the raw joystick state for key
 * assignment. When that window is closed, or open with camera-control buttons enabled, it turns
 * stick, zoom, POV and button changes into camera actions. Camera-select and pan/tilt/zoom actions
 * go straight to the next dispatcher, while preset, focus, autofocus and selection actions go
 * through store.Dispatch. The timer's Tag carries the store, joystick and next dispatcher from
 * tick to tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using ImTools;
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

public class DeviceMiddleware
{
    /// <summary>
    /// Presets per page, used by ApplyPreset to turn a page-relative button into an absolute preset
    /// number: on page 3, ApplyPreset4 gives (3 - 1) * 10 + 4 = 24.
    /// </summary>
    private static int _presetNumberCount = 10;

    /// <summary>
    /// Upper page bound: the page-next action is dispatched only while the current page is below
    /// 10.
    /// </summary>
    private static int _maximumPageNumber = 10;

    /// <summary>
    /// Lower page bound: the page-previous action is dispatched only while the current page is
    /// above 1.
    /// </summary>
    private static int _minimumPageNumber = 1;

    /// <summary>
    /// Bundle stored in the timer's Tag so the static Tick handler can reach the store, the
    /// per-timer joystick and the downstream dispatcher without any instance state.
    /// </summary>
    private class StoreJoystick
    {
        public IStore<State> Store
        {
            get;
            set;
        }

        public JoystickIO Joystick
        {
            get;
            set;
        }

        /// <summary>
        /// The dispatcher that follows this middleware. Actions sent through it do not pass through
        /// this middleware again, unlike those sent with Store.Dispatch.
        /// </summary>
        public Redux.Dispatcher Next
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Middleware factory in the usual Redux shape. Every action is forwarded unchanged and its
    /// result returned. A MainWindowLoadedAction also starts a polling timer before it is
    /// forwarded, and each such action that passes starts its own timer.
    /// </summary>
    public static Func<Redux.Dispatcher, Redux.Dispatcher> CaptureJoystick(IStore<State> store)
    {
        return next => action =>
        {
            if (action is MainWindowLoadedAction)
            {
                StartJoystickTimer(store, next);
            }
            return next(action);
        };
    }

    /// <summary>
    /// Kept out of the dispatch delegate so that dispatching any other action needs no WPF
    /// assembly (the tests run the program's store without WPF).
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void StartJoystickTimer(IStore<State> store, Redux.Dispatcher next)
    {
        // One JoystickIO per timer holds the current and previous positions that each tick
        // compares.
        JoystickIO joystickIO = new JoystickIO(DirectInputManager.Instance);
        StoreJoystick storeJoystick = new StoreJoystick
        {
            Store = store,
            Joystick = joystickIO,
            Next = next
        };
        // A DispatcherTimer raises Tick on the dispatcher of the thread that creates it, so
        // polling runs on the thread that dispatched MainWindowLoadedAction, about ten times a
        // second.
        DispatcherTimer dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal)
        {
            Interval = new TimeSpan(0, 0, 0, 0, 100),
            Tag = storeJoystick
        };
        dispatcherTimer.Tick += JoystickTimerOperation;
        dispatcherTimer.Start();
    }

    private static void JoystickTimerOperation(object sender, EventArgs e)
    {
        // Gets back the bundle that StartJoystickTimer attached; the sender is always that timer.
        StoreJoystick storeJoystick = (StoreJoystick)((DispatcherTimer)sender).Tag;
        IStore<State> store = storeJoystick.Store;
        JoystickIO joystickIO = storeJoystick.Joystick;
        // Computed once, before any action of this tick is sent, so later state changes within the
        // tick do not affect it. Single throws unless exactly one group is selected.
        bool isExistControlledList = store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl);
        List<FunctionJoystickKeyAssignment> functionJoystickKeys = store.GetState().ApplicationState.FunctionJoystickKeyAssignmentList.Entity;
        // Key assignment comes first, so the settings window receives the raw state before any
        // camera action of the same tick.
        if (store.GetState().ApplicationState.IsControlSettingWindowOpening.Entity)
        {
            OnJoystickKeyAssignmentJoystickControllerStateAction(storeJoystick, joystickIO);
        }
        // Equivalent to "window closed, or button camera control enabled"; when the window is open
        // without that flag, only the key-assignment action is sent.
        if (!store.GetState().ApplicationState.IsControlSettingWindowOpening.Entity || (store.GetState().ApplicationState.IsControlSettingWindowOpening.Entity && store.GetState().ApplicationState.JoystickKeyAssignmentIsButtonCameraControl.Entity))
        {
            OnJoystickOperationAction(storeJoystick, joystickIO, isExistControlledList, functionJoystickKeys, store);
        }
    }

    private static void OnJoystickKeyAssignmentJoystickControllerStateAction(StoreJoystick storeJoystick, JoystickIO joystick)
    {
        JoystickControllerState value = joystick.GetJoystickStateValue();
        JoystickKeyAssignmentJoystickControllerStateAction action = new JoystickKeyAssignmentJoystickControllerStateAction
        {
            Value = value
        };
        storeJoystick.Next(action);
    }

    private static void OnJoystickOperationAction(StoreJoystick storeJoystick, JoystickIO joystick, bool isExistControlledList, List<FunctionJoystickKeyAssignment> functionJoystickKeys, IStore<State> store)
    {
        ApplicationState applicationState = store.GetState().ApplicationState;
        // In auto-detection mode, POV uses a fixed previous/next assignment and buttons are
        // ignored entirely.
        bool isAutoDetection = applicationState.JoystickKeyAssignmentSelectedDeviceType.Entity == JoystickKeyAssignmentDeviceType.AutoDetection;
        bool isJoystickPtzSpeedDirectionForward = applicationState.IsJoystickPtzSpeedDirectionForward.Entity;
        // Must run before any comparison below, because those compare CurrentPosition against
        // PreviousPositon.
        joystick.UpdatePosition(functionJoystickKeys, isAutoDetection, isJoystickPtzSpeedDirectionForward);
        // A speed change counts only when it exceeds 300. For example, 1000 to 1250 does not
        // count, but 1000 to 1400 does, and then pan/tilt or zoom is resent even though the stick
        // itself did not move.
        bool isPtzSpeedChanged = Math.Abs(joystick.CurrentPosition.PtzSpeedValue - joystick.PreviousPositon.PtzSpeedValue) > 300;
        // POV is handled only when its value changes, so holding the hat fires one action, not one
        // per tick.
        if (joystick.CurrentPosition.Pov != joystick.PreviousPositon.Pov)
        {
            if (isAutoDetection)
            {
                // A fixed assignment that maps both POV directions to camera selection, used
                // instead of the user's list.
                List<FunctionJoystickKeyAssignment> autoDetectionKeys = new List<FunctionJoystickKeyAssignment>
                {
                    new FunctionJoystickKeyAssignment(JoystickControllerFunction.PovPrevious, JoystickControllerValue.POV),
                    new FunctionJoystickKeyAssignment(JoystickControllerFunction.PovNext, JoystickControllerValue.POV)
                };
                IdentifyPovAction(joystick.CurrentPosition.Pov, autoDetectionKeys, store, storeJoystick);
            }
            else
            {
                IdentifyPovAction(joystick.CurrentPosition.Pov, functionJoystickKeys, store, storeJoystick);
            }
        }
        // Pan, tilt and zoom are sent only when the selected group has at least one controlled
        // camera.
        if (isExistControlledList)
        {
            var (panParameter, tiltParameter, zoomParameter) = joystick.ToDirectionFromPosition(joystick.CurrentPosition);
            // Sends pan/tilt when either axis value changed. It also sends on a large speed change
            // while the stick is off-centre, provided some controlled camera in the selected group
            // has PT control enabled.
            if (joystick.CurrentPosition.PanValue != joystick.PreviousPositon.PanValue || joystick.CurrentPosition.TiltValue != joystick.PreviousPositon.TiltValue || (isPtzSpeedChanged && (panParameter != PanParameter.Stop || tiltParameter != TiltParameter.Stop) && store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(i => i.DoesControl).Any(l => InformationViewDependencyList.Instance.CheckDependency(store.GetState().InformationState.CameraInformationTable[l.MacAddress], ViewDependencyFunction.PTControl) == CanUseStatus.Enable)))
            {
                JoystickPtOperationAction action = new JoystickPtOperationAction
                {
                    PtParameters = new PtParameters
                    {
                        PanParameter = panParameter,
                        TiltParameter = tiltParameter
                    },
                    PanValue = Math.Abs(joystick.CurrentPosition.PanValue),
                    TiltValue = Math.Abs(joystick.CurrentPosition.TiltValue),
                    SliderValue = joystick.CurrentPosition.PtzSpeedValue
                };
                storeJoystick.Next(action);
            }
            // Same rule as pan/tilt, applied to the zoom axis and the ZoomControl capability.
            if (joystick.CurrentPosition.ZoomValue != joystick.PreviousPositon.ZoomValue || (isPtzSpeedChanged && zoomParameter != ZoomParameter.Stop && store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(i => i.DoesControl).Any(l => InformationViewDependencyList.Instance.CheckDependency(store.GetState().InformationState.CameraInformationTable[l.MacAddress], ViewDependencyFunction.ZoomControl) == CanUseStatus.Enable)))
            {
                JoystickZoomOperationAction action = new JoystickZoomOperationAction
                {
                    ZoomParameter = zoomParameter,
                    ZoomValue = Math.Abs(joystick.CurrentPosition.ZoomValue),
                    SliderValue = joystick.CurrentPosition.PtzSpeedValue
                };
                storeJoystick.Next(action);
            }
        }
        // The loop runs only while some button is held. This loses nothing, because only press
        // edges trigger actions.
        if (!isAutoDetection && joystick.CurrentPosition.Buttons != null && joystick.CurrentPosition.Buttons.Any(i => i))
        {
            // Starts at -1 and is incremented before use, so the first button pair has index 0.
            int count = -1;
            // Zip pairs each button with its previous state and stops at the shorter array.
            joystick.CurrentPosition.Buttons.Zip(joystick.PreviousPositon.Buttons).Select(b => (Current: b.First, Previous: b.Second)).ToArray().ForEach(b =>
            {
                count++;
                // Only a press edge (previous false, now true) triggers, so holding a button fires
                // once.
                if (b.Current != b.Previous && b.Current)
                {
                    // An assignment's Key, cast to int, is compared with the button index.
                    // SingleOrDefault returns null when no assignment matches and throws when two
                    // share the key.
                    JoystickControllerFunction? joystickControllerFunction = functionJoystickKeys.SingleOrDefault(f => (int)f.Key == count)?.Function;
                    if (joystickControllerFunction.HasValue)
                    {
                        IdentifyAction(joystickControllerFunction.Value, store, storeJoystick);
                    }
                }
            });
        }
        // Runs after every comparison of this tick and is given the current and previous
        // positions.
        joystick.RetainPosition(joystick.CurrentPosition, joystick.PreviousPositon);
    }

    /// <summary>
    /// Maps a changed POV value to an action by numeric range. Values above 18000 look for a left
    /// function (PovPrevious or FocusTargetLeft), and values between 0 and 18000 exclusive look for
    /// a right one. Exactly 0, 18000 or -1 select nothing. For example, 27000 picks the first
    /// POV-keyed left assignment in list order, and 9000 picks the first right one.
    /// </summary>
    private static void IdentifyPovAction(int pov, List<FunctionJoystickKeyAssignment> functionJoystickKeys, IStore<State> store, StoreJoystick storeJoystick)
    {
        List<JoystickControllerFunction> leftPovFunction = new List<JoystickControllerFunction>
        {
            JoystickControllerFunction.PovPrevious,
            JoystickControllerFunction.FocusTargetLeft
        };
        List<JoystickControllerFunction> rightPovFunction = new List<JoystickControllerFunction>
        {
            JoystickControllerFunction.PovNext,
            JoystickControllerFunction.FocusTargetRight
        };
        // Stays None when no range or assignment matches; the switch then does nothing.
        JoystickControllerFunction joystickControllerFunction = JoystickControllerFunction.None;
        if (pov > 18000 && pov != -1)
        {
            FunctionJoystickKeyAssignment functionJoystickKeyAssignment = functionJoystickKeys.Where(k => leftPovFunction.Contains(k.Function) && k.Key == JoystickControllerValue.POV).FirstOrDefault();
            if (functionJoystickKeyAssignment != null)
            {
                joystickControllerFunction = functionJoystickKeyAssignment.Function;
            }
        }
        else if (pov < 18000 && pov != 0 && pov != -1)
        {
            FunctionJoystickKeyAssignment functionJoystickKeyAssignment = functionJoystickKeys.Where(k => rightPovFunction.Contains(k.Function) && k.Key == JoystickControllerValue.POV).FirstOrDefault();
            if (functionJoystickKeyAssignment != null)
            {
                joystickControllerFunction = functionJoystickKeyAssignment.Function;
            }
        }
        switch (joystickControllerFunction)
        {
            // Camera selection goes to the next dispatcher, while the focus cases below go through
            // store.Dispatch and the full middleware chain.
            case JoystickControllerFunction.PovPrevious:
                {
                    JoystickLeftCameraSelectOperationAction action = new JoystickLeftCameraSelectOperationAction();
                    storeJoystick.Next(action);
                    break;
                }
            case JoystickControllerFunction.PovNext:
                {
                    JoystickRightCameraSelectOperationAction action = new JoystickRightCameraSelectOperationAction();
                    storeJoystick.Next(action);
                    break;
                }
            case JoystickControllerFunction.FocusTargetLeft:
                // Focus changes are further gated inside ChangeFocusTarget.
                ChangeFocusTarget(FocusTargetAction.Prev, store);
                break;
            case JoystickControllerFunction.FocusTargetRight:
                ChangeFocusTarget(FocusTargetAction.Next, store);
                break;
        }
    }

    /// <summary>
    /// Turns a pressed button's assigned function into an action. Camera selection is forwarded to
    /// the next dispatcher. Preset, page and autofocus functions run only when the selected group
    /// has a controlled camera. Selection and release functions are dispatched with no such check.
    /// </summary>
    private static void IdentifyAction(JoystickControllerFunction function, IStore<State> store, StoreJoystick storeJoystick)
    {
        switch (function)
        {
            case JoystickControllerFunction.PovPrevious:
                {
                    JoystickLeftCameraSelectOperationAction action = new JoystickLeftCameraSelectOperationAction();
                    storeJoystick.Next(action);
                    break;
                }
            case JoystickControllerFunction.PovNext:
                {
                    JoystickRightCameraSelectOperationAction action = new JoystickRightCameraSelectOperationAction();
                    storeJoystick.Next(action);
                    break;
                }
            case JoystickControllerFunction.ApplyPresetHome:
                // ApplyPresetHome always sends preset 1, whatever the current page.
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPresetHome(store);
                }
                break;
            // Each ApplyPresetN passes N; ApplyPreset adds the page offset.
            case JoystickControllerFunction.ApplyPreset1:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(1, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset2:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(2, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset3:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(3, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset4:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(4, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset5:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(5, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset6:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(6, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset7:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(7, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset8:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(8, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset9:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(9, store);
                }
                break;
            case JoystickControllerFunction.ApplyPreset10:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ApplyPreset(10, store);
                }
                break;
            // Paging is limited further by the bounds in ControlPresetPageNext and
            // ControlPresetPagePrevious.
            case JoystickControllerFunction.PresetPageNext:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ControlPresetPageNext(store);
                }
                break;
            case JoystickControllerFunction.PresetPagePrevious:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    ControlPresetPagePrevious(store);
                }
                break;
            case JoystickControllerFunction.OneShotAf:
                if (store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.Any(i => i.DoesControl))
                {
                    store.Dispatch(new OneshotAutoFocusButtonClickedAction());
                }
                break;
            case JoystickControllerFunction.SelectAllCamera:
                {
                    IEnumerable<string> groupCameras = store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(i => i.Order >= 0).Select(g => g.MacAddress);
                    List<string> connectableCameras = store.GetState().ApplicationState.CameraList.Entity.Where(c => c.State == CameraState.Connectable && c.IsControlEnabled).Select(g => g.MacAddress).ToList();
                    List<string> selectableCameras = new List<string>();
                    {
                        foreach (string camera in connectableCameras)
                        {
                            if (groupCameras.Any(c => c == camera))
                            {
                                selectableCameras.Add(camera);
                            }
                        }
                        // Dispatched with no check on the controlled-camera state.
                        store.Dispatch(new AllControlCameraSelectionSelectedAction());
                        break;
                    }
                }
            case JoystickControllerFunction.ReleaseControlTarget:
                // Clears the control selection with no check on the current state.
                store.Dispatch(new ControlCameraSelectionClearClickedAction());
                break;
            case JoystickControllerFunction.FocusTargetLeft:
                ChangeFocusTarget(FocusTargetAction.Prev, store);
                break;
            case JoystickControllerFunction.FocusTargetRight:
                ChangeFocusTarget(FocusTargetAction.Next, store);
                break;
        }
    }

    /// <summary>
    /// Collects the preset list of each controlled camera in the selected group that has an
    /// information entry, keyed by MAC address. Nothing is dispatched if no such camera exists.
    /// </summary>
    private static void ApplyPresetHome(IStore<State> store)
    {
        Dictionary<string, List<Preset>> presetInfo = new Dictionary<string, List<Preset>>();
        IEnumerable<string> targetCameras = store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Select(c => c.MacAddress);
        store.GetState().InformationState.CameraInformationTable.Where(c => targetCameras.Contains(c.Key)).ToList().ForEach(c =>
        {
            presetInfo.Add(c.Key, c.Value.PresetList.Entity.Preset);
        });
        if (presetInfo.Count > 0)
        {
            store.Dispatch(new PresetClickedAction
            {
                Number = 1,
                PresetInfo = presetInfo,
                ShotExecuteList = CreatePresetExecuteShotList(store),
                PresetSpeedMode = store.GetState().ApplicationState.SpeedMode.Entity
            });
        }
    }

    /// <summary>
    /// Like ApplyPresetHome, but the number is page-relative: page 1 with button 10 gives 10, and
    /// page 2 with button 1 gives 11.
    /// </summary>
    private static void ApplyPreset(int number, IStore<State> store)
    {
        Dictionary<string, List<Preset>> presetInfo = new Dictionary<string, List<Preset>>();
        IEnumerable<string> targetCameras = store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Select(c => c.MacAddress);
        store.GetState().InformationState.CameraInformationTable.Where(c => targetCameras.Contains(c.Key)).ToList().ForEach(c =>
        {
            presetInfo.Add(c.Key, c.Value.PresetList.Entity.Preset);
        });
        if (presetInfo.Count > 0)
        {
            store.Dispatch(new PresetClickedAction
            {
                Number = (store.GetState().ApplicationState.PresetPageNumber.Entity - 1) * _presetNumberCount + number,
                PresetInfo = presetInfo,
                ShotExecuteList = CreatePresetExecuteShotList(store),
                PresetSpeedMode = store.GetState().ApplicationState.SpeedMode.Entity
            });
        }
    }

    /// <summary>
    /// The page-next action is dispatched only below page 10; at page 10 the button does nothing.
    /// </summary>
    private static void ControlPresetPageNext(IStore<State> store)
    {
        if (store.GetState().ApplicationState.PresetPageNumber.Entity < _maximumPageNumber)
        {
            store.Dispatch(new PresetPageNextButtonClickedAction());
        }
    }

    /// <summary>
    /// The page-previous action is dispatched only above page 1; at page 1 the button does nothing.
    /// </summary>
    private static void ControlPresetPagePrevious(IStore<State> store)
    {
        if (store.GetState().ApplicationState.PresetPageNumber.Entity > _minimumPageNumber)
        {
            store.Dispatch(new PresetPagePreviousButtonClickedAction());
        }
    }

    /// <summary>
    /// Focus target changes only when exactly one camera in the selected group is controlled. That
    /// camera must also be Connectable, have an information entry and report FocusTarget as
    /// enabled; otherwise nothing is dispatched.
    /// </summary>
    private static void ChangeFocusTarget(FocusTargetAction focusTargetAction, IStore<State> store)
    {
        State state = store.GetState();
        if (state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Count(c => c.DoesControl) == 1)
        {
            // Because the count above is 1, this finds that one camera; the null-conditionals let
            // the check below reject a missing value.
            string target = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
            CameraState? cameraState = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == target)?.State;
            if (target != null && state.InformationState.CameraInformationTable.TryGetValue(target, out var information) && cameraState == CameraState.Connectable && InformationViewDependencyList.Instance.CheckDependency(information, ViewDependencyFunction.FocusTarget) == CanUseStatus.Enable)
            {
                store.Dispatch(new FocusTargetButtonClickedAction
                {
                    Value = focusTargetAction
                });
            }
        }
    }

    /// <summary>
    /// Builds a per-camera shot setting, keyed by MAC address, for each controlled camera that has
    /// an information entry. Cameras whose CanUseShot is false get ShotValue 0.
    /// </summary>
    private static IDictionary<string, PresetShotExecute> CreatePresetExecuteShotList(IStore<State> store)
    {
        State state = store.GetState();
        Dictionary<string, PresetShotExecute> shotExecuteList = new Dictionary<string, PresetShotExecute>();
        List<string> targetCameras = state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(i => i.DoesControl)
                                     .Select(g => g.MacAddress)
                                     .ToList();
        foreach (KeyValuePair<string, CameraInformation> item in state.InformationState.CameraInformationTable.Where(p => targetCameras.Contains(p.Key)))
        {
            PresetShotExecute presetShotExecute = new PresetShotExecute
            {
                CanShotExecute = item.Value.CanUseShot.Entity
            };
            presetShotExecute.ShotValue = (presetShotExecute.CanShotExecute ? CreatePresetShotValue(item.Value.ShotMinMax.Entity, store) : 0);
            shotExecuteList[item.Key] = presetShotExecute;
        }
        return shotExecuteList;
    }

    /// <summary>
    /// Clamps the app-wide shot value to the camera's own range: ShotSpeed in Speed mode, ShotTime
    /// otherwise. For example, with range 1 to 30, a value of 50 gives 30 and 0 gives 1. If the
    /// minimum exceeds the maximum, the minimum wins, because Max is applied last.
    /// </summary>
    private static int CreatePresetShotValue(PresetShotMinMax presetShotMinMax, IStore<State> store)
    {
        ApplicationState applicationState = store.GetState().ApplicationState;
        if (applicationState.ShotMode.Entity == PresetShotMode.Speed)
        {
            return Math.Max(Math.Min(presetShotMinMax.MaximumSpeed, applicationState.ShotSpeed.Entity), presetShotMinMax.MinimumSpeed);
        }
        return Math.Max(Math.Min(presetShotMinMax.MaximumTime, applicationState.ShotTime.Entity), presetShotMinMax.MinimumTime);
    }
}
