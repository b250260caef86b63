/*
 * Drives the exposure-detail panel for the selected camera group: base ISO choices, infrared mode
 * and the enhanced ND filter. Two store subscriptions feed it. Application-state changes that
 * touch the group or camera list cause a full refresh. Information-state changes recompute the
 * panel's gate, then either fully refresh or update only the settings whose IsChanged flag is set.
 * The gate, CanExposureDetailControl, must be recomputed before UpdateControlEnable runs, because
 * that method reads it to choose between filling and clearing controls. User edits leave through
 * commands that dispatch actions to the store, and the panel is refilled from the camera
 * information the store then holds.
 */
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using MultiCameraController.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Text.RegularExpressions;

namespace MultiCameraController.ViewModels
{
    public class CameraOperationExposureDetailViewModel : BindableBase
    {
        private readonly IStore<State> _store;
        /// <summary>
        /// Gate for the whole panel: true only when the selected group controls exactly one camera
        /// that has an information entry and supports either exposure detail or base ISO.
        /// </summary>
        private bool _canExposureDetailControl;

        private bool _canBaseIsoChange;
        private bool _isVisibleBaseIso;
        private string _currentBaseIso;
        /// <summary>
        /// Starts empty so ClearBaseIso can clear it before any camera information arrives;
        /// UpdateBaseIso replaces it with a new sorted collection rather than editing it.
        /// </summary>
        private ObservableCollection<ObservableBaseISO> _baseIsoList = new ObservableCollection<ObservableBaseISO>();
        private DelegateCommand<string>? _onBaseIsoChanged;
        /// <summary>
        /// Value sent to and compared against the camera for the enhanced ND filter being on; any
        /// other reported value reads as off.
        /// </summary>
        private readonly int enhancedNdFilterModeOn = 3200;
        private bool _canInfraredModeChange;
        private bool _isInfraredOnSelected;
        private bool _isValidInfraredLabel;
        private DelegateCommand<bool?>? _onInfraredModeChanged;
        /// <summary>
        /// Value sent when the enhanced ND filter is switched off.
        /// </summary>
        private readonly int enhancedNdFilterModeOff = 0;
        private bool _canEnhancedNdFilterModeChange;
        private bool _isEnhancedNdFilterOnSelected;
        private DelegateCommand<bool?>? _onEnhancedNdFilterModeChanged;

        public CameraOperationExposureDetailViewModel(
            IStore<State> store
        )
        {
            _store = store;

            // DistinctUntilChanged compares the anonymous wrappers by their property values, so an
            // emission reaches StateChanged only when ApplicationState differs from the last one
            // seen; updates to InformationState alone are filtered out here and handled by the
            // second stream.
            _store.DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => StateChanged());
            _store.DistinctUntilChanged(state => new { state.InformationState })
                .Subscribe(_ => InfoStateChanged());
        }

        public bool CanExposureDetailControl
        {
            get => _canExposureDetailControl;
            set => SetProperty(ref _canExposureDetailControl, value);
        }

        private void StateChanged()
        {
            // A group selection change refreshes every control, because the target camera may have
            // changed; so does a camera list change, because the camera may have stopped or started
            // answering.
            if (_store.GetState().ApplicationState.GroupList.IsChanged || _store.GetState().ApplicationState.CameraList.IsChanged)
            {
                // The gate is set first because UpdateControlEnable reads it; passing false forces
                // a full refresh of every control rather than a partial one.
                CanExposureDetailControl = UpdateCanExposureDetailControl();
                UpdateControlEnable(false);
            }
        }

        /// <summary>
        /// Evaluates the gate from the current store state and, as a side effect, sets
        /// IsVisibleBaseIso. Single throws unless exactly one group is selected, so a selected
        /// group is a precondition of every caller.
        /// </summary>
        private bool UpdateCanExposureDetailControl()
        {
            var cameraInformationTable = _store.GetState().InformationState.CameraInformationTable;
            var groupList = _store.GetState().ApplicationState.GroupList.Entity;

            // この機能はグループ内にカメラが一台の時のみ使用可能
            var controllableCameras = groupList.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl);
            // This is true only when the count is exactly one; zero or two cameras both make it
            // false.
            var isSingleCamera = controllableCameras.Count() == 1;

            var cameraList = _store.GetState().ApplicationState.CameraList.Entity;
            // Visibility depends on the whole camera list, not the selected group: the base ISO
            // row shows if any known camera supports it, even when it cannot be used now.
            IsVisibleBaseIso = cameraList.Any(i => i.CanUseBaseIso);
            // With zero or several controlled cameras this is simply false; otherwise it is the
            // flag of the camera-list entry with the matching MAC address.
            var canUseBaseIso = isSingleCamera ? cameraList.FirstOrDefault(c => c.MacAddress.Equals(controllableCameras.Single().MacAddress))!.CanUseBaseIso : isSingleCamera;

            // Example: one controlled camera with an information entry, a dependency check that
            // returns something other than Enable, and base ISO support gives true, so the panel
            // opens for base ISO alone. A camera with canUseBaseIso true also makes
            // IsVisibleBaseIso true, so the right-hand term reduces to canUseBaseIso.
            return isSingleCamera && cameraInformationTable.TryGetValue(controllableCameras.Single().MacAddress, out var info)
                && ((InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ExposureDetail) == CanUseStatus.Enable) || IsVisibleBaseIso & canUseBaseIso);
        }

        private void InfoStateChanged()
        {
            // Recomputed on every info update, because the camera's capabilities can change even
            // while the same group stays selected. When it flips, every control is refreshed: the
            // newly usable ones filled, the unusable ones cleared.
            var wasExposureDetailControl = CanExposureDetailControl;
            CanExposureDetailControl = UpdateCanExposureDetailControl();
            if (CanExposureDetailControl != wasExposureDetailControl)
            {
                UpdateControlEnable(false);
            }
            else if (CanExposureDetailControl)
            {
                // Repeats the target lookup of UpdateControlEnable; a partial refresh is requested
                // only when the single controlled camera has an information entry.
                var state = _store.GetState();
                var group = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
                var controllable = group?.GroupCameraList.SingleOrDefault(c => c.DoesControl);
                if (controllable?.MacAddress is not null)
                {
                    if (state.InformationState.CameraInformationTable.TryGetValue(controllable.MacAddress, out var info))
                    {
                        UpdateControlEnable(true);
                    }
                }
            }
        }

        /// <summary>
        /// With isInfoChange true only settings whose IsChanged flag is set are refreshed; with
        /// false every control is rewritten. Each path that cannot find a connectable target with
        /// information ends in ClearControlEnable.
        /// </summary>
        private void UpdateControlEnable(bool isInfoChange)
        {
            if (CanExposureDetailControl)
            {
                var state = _store.GetState();
                var group = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
                var controllable = group?.GroupCameraList.SingleOrDefault(c => c.DoesControl);
                var target = controllable?.MacAddress;
                // Both lookups give null when the target is absent from the camera list, which
                // routes to the clearing branch below.
                var connectionStatus = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == target)?.State;
                var canUseBaseIso = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == target)?.CanUseBaseIso;

                if (target is not null && state.InformationState.CameraInformationTable.TryGetValue(target, out var info))
                {
                    // Controls are filled only while the camera is Connectable; in any other state
                    // its controls are cleared even though its information is still held.
                    if (connectionStatus == CameraState.Connectable && canUseBaseIso is not null)
                    {
                        if (isInfoChange)
                        {
                            // An infrared change also re-evaluates the ND filter controls, so both
                            // are read against the same information.
                            if (info.InfraredMode.IsChanged)
                            {
                                UpdateInfrared(info);
                                UpdateEnhancedNdFilter(info);
                            }

                            if (info.EnhancedNdFilterValue.IsChanged)
                            {
                                UpdateEnhancedNdFilter(info);
                            }

                            if (info.Exposure.IsChanged || info.BaseIsoList.IsChanged)
                            {
                                // canUseBaseIso was checked for null above, so the forced unwrap
                                // cannot fail here.
                                UpdateBaseIso(info, canUseBaseIso!.Value);
                            }

                            if (info.BaseIsoValue.IsChanged)
                            {
                                UpdateBaseIsoValue(info);
                            }
                        }
                        else
                        {
                            // Full refresh order: infrared, ND filter, base ISO list (which also
                            // sets CurrentBaseIso), then the base ISO value again.
                            UpdateInfrared(info);
                            UpdateEnhancedNdFilter(info);
                            UpdateBaseIso(info, canUseBaseIso!.Value);
                            UpdateBaseIsoValue(info);
                        }
                    }
                    else
                    {
                        ClearControlEnable();
                    }
                }
                else
                {
                    ClearControlEnable();
                }
            }
            else
            {
                ClearControlEnable();
            }
        }

        /// <summary>
        /// Resets availability and selections but leaves IsVisibleBaseIso and CurrentBaseIso as
        /// they were.
        /// </summary>
        private void ClearControlEnable()
        {
            ClearInfrared();
            ClearEnhancedNdFilter();
            ClearBaseIso();
        }

        // 高感度
        public bool CanBaseIsoChange
        {
            get => _canBaseIsoChange;
            set => SetProperty(ref _canBaseIsoChange, value);
        }

        public bool IsVisibleBaseIso
        {
            get => _isVisibleBaseIso;
            set => SetProperty(ref _isVisibleBaseIso, value);
        }

        public string CurrentBaseIso
        {
            get => _currentBaseIso;
            set => SetProperty(ref _currentBaseIso, value);
        }

        public ObservableCollection<ObservableBaseISO> BaseIsoList
        {
            get => _baseIsoList;
            set => SetProperty(ref _baseIsoList, value);
        }

        public DelegateCommand<string>? OnBaseIsoChanged
        {
            // Created once on first read; ObservesProperty re-raises CanExecuteChanged whenever
            // CanBaseIsoChange changes, so bound controls enable and disable with it.
            get => _onBaseIsoChanged ??= new DelegateCommand<string>(
                value => ChangeBaseIso(value),
                _ => CanBaseIsoChange
            ).ObservesProperty(() => CanBaseIsoChange);
        }

        /// <summary>
        /// The argument is the raw Value string of a list entry, not its display text; null sends
        /// nothing.
        /// </summary>
        private void ChangeBaseIso(string value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureBaseIsoChangedAction
                {
                    BaseIsoValue = value
                });
            }
        }

        private void UpdateBaseIso(CameraInformation info, bool canUseBaseIso)
        {
            var exposure = info.Exposure.Entity;

            // 高感度オプションの変更可否と表示リストを更新
            CanBaseIsoChange = canUseBaseIso;
            // ISO labels are used only when the camera supports an ISO/gain mode and its current
            // mode is not Gain; a camera without that mode always gets the gain labels.
            var mode = (!exposure.CanUseIsoGainMode || (exposure.CanUseIsoGainMode && exposure.CurrentIsoGainMode == IsoGainMode.Gain)) ? IsoGainMode.Gain : IsoGainMode.Iso;
            BaseIsoList = GetBaseIsoList(info, mode);
            CurrentBaseIso = info.BaseIsoValue.Entity;
        }

        private void UpdateBaseIsoValue(CameraInformation info)
        {
            CurrentBaseIso = info.BaseIsoValue.Entity;
        }

        /// <summary>
        /// Parses each raw base ISO string with the pattern, drops strings that do not match, and
        /// builds one display entry per match, sorted by Iso ascending.
        /// </summary>
        ObservableCollection<ObservableBaseISO> GetBaseIsoList(CameraInformation info, IsoGainMode isoGainMode)
        {
            var list = new List<ObservableBaseISO>();

            // The pattern is not anchored, so it matches the first occurrence anywhere in the
            // string, and the number part is optional. Example: "iso800_12db" gives mode iso, iso
            // 800, gain 12; plain "auto" leaves the iso and gain groups empty.
            string pattern = "(?<mode>auto|iso)((?<iso>\\d+)_(?<gain>-?\\d+)db)?";
            Regex r = new Regex(pattern);
            info.BaseIsoList.Entity.ForEach(s =>
            {
                Match m = r.Match(s);
                if (m.Success)
                {
                    ObservableBaseISO? baseIso;
                    var mode = m.Groups["mode"].Value;
                    var iso = m.Groups["iso"].Value;
                    var gain = m.Groups["gain"].Value;
                    // When the iso group is empty, parsing fails and isoVal stays 0, so such an
                    // entry sorts after auto entries and before any numbered one.
                    int.TryParse(iso, out var isoVal);

                    if (isoGainMode is IsoGainMode.Iso)
                    {
                        if (mode == "auto")
                        {
                            // int.MinValue puts the auto entry first after sorting.
                            baseIso = new ObservableBaseISO() { Value = s, Iso = int.MinValue, DisplayString = Resources.baseIsoAuto };
                        }
                        else if (mode == "iso")
                        {
                            // The switch compares the digit text exactly; values not listed fall
                            // through to SetParts, which builds a generic label.
                            baseIso = iso switch
                            {
                                "800" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso80012db },
                                "3200" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso320012db },
                                "12800" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso1280012db },
                                "400" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso4006db },
                                "1600" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso16006db },
                                "6400" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso64006db },
                                "160" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso1602db },
                                "640" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso6402db },
                                "2500" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso25002db },
                                _ => SetParts(s, mode, iso, gain, isoVal, isoGainMode),
                            };
                        }
                        else
                        {
                            baseIso = SetParts(s, mode, iso, gain, isoVal, isoGainMode);
                        }
                    }
                    else if (isoGainMode is IsoGainMode.Gain)
                    {
                        if (mode == "auto")
                        {
                            baseIso = new ObservableBaseISO() { Value = s, Iso = int.MinValue, DisplayString = Resources.baseIsoAutoGain };
                        }
                        else if (mode == "iso")
                        {
                            // Same known values as the ISO branch but with gain-mode labels; for
                            // example "iso1000_6db" is not listed, so SetParts labels it "Base ISO
                            // 1000 (6dB)" with Iso 1000.
                            baseIso = iso switch
                            {
                                "800" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso80012dbGain },
                                "3200" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso320012dbGain },
                                "12800" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso1280012dbGain },
                                "400" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso4006dbGain },
                                "1600" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso16006dbGain },
                                "6400" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso64006dbGain },
                                "160" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso1602dbGain },
                                "640" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso6402dbGain },
                                "2500" => new ObservableBaseISO() { Value = s, Iso = isoVal, DisplayString = Resources.iso25002dbGain },
                                _ => SetParts(s, mode, iso, gain, isoVal, isoGainMode),
                            };
                        }
                        else
                        {
                            baseIso = SetParts(s, mode, iso, gain, isoVal, isoGainMode);
                        }
                    }
                    else
                    {
                        baseIso = SetParts(s, mode, iso, gain, isoVal, isoGainMode);
                    }

                    // The pattern allows only auto or iso as mode, and SetParts builds an entry
                    // for both, so baseIso is set on every path here.
                    list.Add(baseIso!);
                }
            });
            // OrderBy is stable, so entries with equal Iso, such as two auto strings, keep their
            // input order.
            return new ObservableCollection<ObservableBaseISO>(list.OrderBy(n => n.Iso));
        }

        /// <summary>
        /// Builds the fallback entry: in Iso mode the label omits the gain, e.g. "Base ISO 1000",
        /// otherwise it appends it, e.g. "Base ISO 1000 (6dB)". Auto always gets the ISO-mode auto
        /// label; any other mode returns null.
        /// </summary>
        ObservableBaseISO? SetParts(string baseIsoValue, string mode, string iso, string gain, int isoVal, IsoGainMode isoGainMode)
        {
            ObservableBaseISO? baseIso = null;
            if (mode == "auto")
            {
                baseIso = new ObservableBaseISO() { Value = baseIsoValue, Iso = int.MinValue, DisplayString = Resources.baseIsoAuto };
            }
            else if (mode == "iso")
            {
                var gainStr = (isoGainMode == IsoGainMode.Iso) ? string.Empty : " (" + gain + "dB)";
                baseIso = new ObservableBaseISO() { Value = baseIsoValue, Iso = isoVal, DisplayString = "Base ISO " + iso + gainStr };
            }

            return baseIso;
        }

        private void ClearBaseIso()
        {
            CanBaseIsoChange = false;
            // Clears the bound collection in place, so the view keeps the same instance until the
            // next UpdateBaseIso replaces it.
            BaseIsoList.Clear();
        }

        // 赤外光
        public bool CanInfraredModeChange
        {
            get => _canInfraredModeChange;
            set => SetProperty(ref _canInfraredModeChange, value);
        }
        public bool IsInfraredOnSelected
        {
            get => _isInfraredOnSelected;
            set => SetProperty(ref _isInfraredOnSelected, value);
        }
        public bool IsValidInfraredLabel
        {
            get => _isValidInfraredLabel;
            set => SetProperty(ref _isValidInfraredLabel, value);
        }

        public DelegateCommand<bool?>? OnInfraredModeChanged
        {
            get => _onInfraredModeChanged ??= new DelegateCommand<bool?>(
                value => ChangeInfraredMode(value),
                _ => CanInfraredModeChange
            ).ObservesProperty(() => CanInfraredModeChange);
        }

        /// <summary>
        /// The command argument only guards against null; the mode sent is read from
        /// IsInfraredOnSelected.
        /// </summary>
        private void ChangeInfraredMode(bool? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureInfraredModeChangedAction
                {
                    Mode = IsInfraredOnSelected ? InfraredState.On : InfraredState.Off
                });
            }
        }

        private void UpdateInfrared(CameraInformation info)
        {
            // Label validity and changeability come from two separate dependency checks, so the
            // two can differ.
            IsValidInfraredLabel = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.InfraredModeLabel) == CanUseStatus.Enable;
            CanInfraredModeChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.InfraredMode) == CanUseStatus.Enable;
            IsInfraredOnSelected = info.InfraredMode.Entity == InfraredState.On;
        }

        private void ClearInfrared()
        {
            IsValidInfraredLabel = CanInfraredModeChange = IsInfraredOnSelected = false;
        }

        // 超高減光
        public bool CanEnhancedNdFilterModeChange
        {
            get => _canEnhancedNdFilterModeChange;
            set => SetProperty(ref _canEnhancedNdFilterModeChange, value);
        }
        public bool IsEnhancedNdFilterOnSelected
        {
            get => _isEnhancedNdFilterOnSelected;
            set => SetProperty(ref _isEnhancedNdFilterOnSelected, value);
        }

        public DelegateCommand<bool?>? OnEnhancedNdFilterModeChanged
        {
            get => _onEnhancedNdFilterModeChanged ??= new DelegateCommand<bool?>(
                value => ChangeEnhancedNdFilterMode(value),
                _ => CanEnhancedNdFilterModeChange
            ).ObservesProperty(() => CanEnhancedNdFilterModeChange);
        }

        /// <summary>
        /// A null argument sends nothing; true sends the on value and false the off value.
        /// </summary>
        private void ChangeEnhancedNdFilterMode(bool? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureEnhancedNdFilterChangedAction
                {
                    Value = value == true ? enhancedNdFilterModeOn : enhancedNdFilterModeOff
                });
            }
        }

        private void UpdateEnhancedNdFilter(CameraInformation info)
        {
            CanEnhancedNdFilterModeChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.EnhancedNdFilter) == CanUseStatus.Enable;
            // Only an exact match with the on value shows as selected; any other value, such as 0
            // or 1600, reads as off.
            IsEnhancedNdFilterOnSelected = info.EnhancedNdFilterValue.Entity == enhancedNdFilterModeOn;
        }

        private void ClearEnhancedNdFilter()
        {
            CanEnhancedNdFilterModeChange = false;
            IsEnhancedNdFilterOnSelected = false;
        }
    }
}
