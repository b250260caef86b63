/*
 * Drives the exposure panel for the selected camera group by mirroring the single controlled
 * camera's exposure state from a Redux store into bindable properties and turning user gestures
 * into store actions. Two store subscriptions feed StateChanged and InfoStateChanged, and both
 * funnel into UpdateControlEnable, which either fills every section (shooting mode, compensation,
 * gain/ISO, iris, ND filter, shutter) from the camera's information record or clears them all.
 * Each section repeats one pattern: an Update method copies values and enable flags, a Clear
 * method resets them, Prism commands gated by an enable flag dispatch actions, and "Changing"
 * commands reformat display text while a slider moves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using MultiCameraController.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// BindableBase supplies SetProperty, which stores the value and raises PropertyChanged only
    /// when it differs from the current one. Every public property below goes through it, so
    /// assigning an unchanged value causes no view update and no re-evaluation of commands that
    /// observe that property. New values never come from the view model writing camera state
    /// itself: a dispatched action must come back through the store and an Update method before the
    /// bound properties change.
    /// </summary>
    public class CameraOperationExposureViewModel : BindableBase
    {
        #region 必要フィールド
        /// <summary>
        /// Sole source of camera and application data: it is read with GetState on every refresh
        /// and changed only through Dispatch, never by assigning into the returned state.
        /// </summary>
        private readonly IStore<State> _store;
        /// <summary>
        /// Backing field for CanExposureControl, the master enable flag written only by
        /// UpdateControlEnable.
        /// </summary>
        private bool _canExposureControl;
        /// <summary>
        /// Cached result of StateChanged. It starts false, so nothing is filled until the first
        /// application-state notification, and while it is false InfoStateChanged ignores every
        /// information update and UpdateControlEnable clears the panel.
        /// </summary>
        private bool _isSingleControlCamera;

        /// <summary>
        /// The two subscriptions are independent: application changes (groups, selection, camera
        /// list) and information changes (per-camera readings) arrive separately and trigger
        /// different amounts of work.
        /// </summary>
        public CameraOperationExposureViewModel(IStore<State> store)
        {
            _store = store;
            // DistinctUntilChanged projects each state into an anonymous type, and anonymous types
            // compare their members with Equals, so a notification whose ApplicationState compares
            // equal to the previous one is dropped before StateChanged runs.
            _store
                .DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => StateChanged());
            // Same filter for InformationState; the handler ignores the notified value and reads
            // the store again, so it always works on the latest state.
            _store
                .DistinctUntilChanged(state => new { state.InformationState })
                .Subscribe(_ => InfoStateChanged());
        }

        /// <summary>
        /// True only when UpdateControlEnable found exactly one controlling camera that is
        /// Connectable, has an information entry and passes the Exposure dependency check; every
        /// section's own flag can still be false while this one is true.
        /// </summary>
        public bool CanExposureControl
        {
            get => _canExposureControl;
            set => SetProperty(ref _canExposureControl, value);
        }

        /// <summary>
        /// Recomputes whether exactly one camera in the selected group is under control, then
        /// refreshes the panel when that could have changed.
        /// </summary>
        private void StateChanged()
        {
            // Fresh state from the store rather than the notified value, so a burst of
            // notifications always ends on the newest data.
            var state = _store.GetState();
            // GroupList.IsChanged guards the recount, so application changes that leave the group
            // list alone do not rebuild the panel; a camera list change (a camera leaving or
            // regaining Connectable) rebuilds it too.
            if (state.ApplicationState.GroupList.IsChanged || state.ApplicationState.CameraList.IsChanged)
            {
                // Single throws InvalidOperationException when no group or more than one group is
                // selected, so this path requires exactly one selected group. Example: a group
                // whose cameras have DoesControl true, false, true counts 2, so the flag becomes
                // false and UpdateControlEnable clears every section.
                _isSingleControlCamera = state.ApplicationState.GroupList.Entity
                                                      .Single(g => g.IsSelected).GroupCameraList
                                                      .Where(c => c.DoesControl).Count() == 1;
                // Runs after the flag is stored because UpdateControlEnable branches on it; when
                // neither list reports IsChanged the panel keeps its previous contents.
                UpdateControlEnable();
            }
        }

        /// <summary>
        /// Lighter path for information updates: only the selected controlled camera's record
        /// matters, and only when one of five fields on it reports IsChanged. Changes to any other
        /// camera's information leave the panel untouched.
        /// </summary>
        private void InfoStateChanged()
        {
            // Skipping everything when several or no cameras are controlled avoids the group and
            // MAC lookups on every information tick.
            if (_isSingleControlCamera)
            {
                var state = _store.GetState();
                // SingleOrDefault with ?. gives null instead of throwing when no group is selected
                // or no camera controls, but it still throws when more than one group is selected
                // or more than one camera has DoesControl set.
                var macAddress = state.ApplicationState.GroupList.Entity
                                      .SingleOrDefault(g => g.IsSelected)?.GroupCameraList
                                      .SingleOrDefault(c => c.DoesControl)?.MacAddress;
                // A controlling camera with no entry in CameraInformationTable produces no
                // refresh, so the panel keeps whatever it last showed.
                if (macAddress is not null
                    && state.InformationState.CameraInformationTable.TryGetValue(macAddress, out var info))
                {
                    // Any one of these flags triggers a full refresh of all sections, not only the
                    // part that changed; a change to some other field of the record is ignored
                    // until one of these flips.
                    if (info.Exposure.IsChanged ||
                        info.InfraredMode.IsChanged ||
                        info.EnhancedNdFilterValue.IsChanged ||
                        info.LensIrisSwitchStatus.IsChanged ||
                        info.IsMountingLens.IsChanged)
                    {
                        UpdateControlEnable();
                    }
                }
            }
        }

        /// <summary>
        /// Central refresh used by both subscription handlers: it decides whether the panel is
        /// usable and then either fills every section from the camera's information or clears them.
        /// It re-reads the store itself, so callers pass nothing.
        /// </summary>
        private void UpdateControlEnable()
        {
            // Re-checks the cached flag because StateChanged calls this even when the count just
            // dropped away from one.
            if (_isSingleControlCamera)
            {
                var state = _store.GetState();
                // Same lookup as InfoStateChanged; null when no group is selected or no camera has
                // DoesControl set.
                var macAddress = state.ApplicationState.GroupList.Entity
                                      .SingleOrDefault(g => g.IsSelected)?.GroupCameraList
                                      .SingleOrDefault(c => c.DoesControl)?.MacAddress;
                // cameraState is null when CameraList has no entry with this MAC address, which
                // then fails the Connectable comparison below.
                var cameraState = state.ApplicationState.CameraList.Entity
                                       .SingleOrDefault(c => c.MacAddress == macAddress)?.State;
                // All four conditions are needed. The && chain short-circuits, so info is only
                // read by CheckDependency after TryGetValue has assigned it, and a camera in any
                // state other than Connectable clears the panel even if its information is
                // present.
                if (macAddress is not null
                    && state.InformationState.CameraInformationTable.TryGetValue(macAddress, out var info)
                    && cameraState == CameraState.Connectable
                    && InformationViewDependencyList.Instance.CheckDependency(
                        info, ViewDependencyFunction.Exposure) == CanUseStatus.Enable)
                {
                    // Set before the sections so the master flag is already true while the
                    // per-section Update methods raise their own change notifications.
                    CanExposureControl = true;
                    var exposure = info.Exposure.Entity;
                    // The list of selectable modes is applied before the current mode so that the
                    // selected button belongs to a mode whose CanSelect flag is already up to
                    // date.
                    UpdateShootingModeList(exposure.ShootingModeList, info);
                    UpdateShootingModeSelect(exposure.CurrentShootingMode);
                    // Each Update call below runs its own dependency checks, so individual
                    // controls can be disabled while CanExposureControl is true.
                    UpdateExposureCompensation(info);
                    // UpdateIris runs before UpdateNdFilter, so during it IsNdFilterAutoSelected
                    // still holds the value from the previous refresh; UpdateIris therefore reads
                    // the ND mode from info directly.
                    UpdateIris(info);
                    UpdateExposureGain(info);
                    UpdateNdFilter(info);
                    UpdateShutterSpeed(info);
                }
                else
                {
                    // Camera missing, not Connectable, without information, or failing the
                    // Exposure check: the panel is disabled and emptied.
                    CanExposureControl = false;
                    ClearControlEnable();
                }
            }
            else
            {
                // Zero or several controlling cameras: the panel is disabled and emptied as well.
                CanExposureControl = false;
                ClearControlEnable();
            }
        }

        /// <summary>
        /// Resets every section to its empty state in one place; both disabled branches of
        /// UpdateControlEnable use it.
        /// </summary>
        private void ClearControlEnable()
        {
            ClearShootingMode();
            ClearShootingModeList();
            ClearExposureCompensation();
            ClearShutterSpeed();
            ClearExposureGain();
            ClearIris();
            ClearNdFilter();
        }

        #endregion

        #region 露出補正
        /// <summary>
        /// Gates all four compensation commands; each command observes this property, so toggling
        /// it re-evaluates their CanExecute at once.
        /// </summary>
        public bool CanExposureCompensationValueChange
        {
            get => _canExposureCompensationValueChange;
            set => SetProperty(ref _canExposureCompensationValueChange, value);
        }

        /// <summary>
        /// Raw numeric slider value as last received from the store; step buttons compute their
        /// target from it.
        /// </summary>
        public double ExposureCompensationValue
        {
            get => _exposureCompensationValue;
            set => SetProperty(ref _exposureCompensationValue, value);
        }

        /// <summary>
        /// Lower bound copied from the camera; DecrementExposureCompensationValue stops once the
        /// current value is no longer above it.
        /// </summary>
        public double ExposureCompensationMinValue
        {
            get => _exposureCompensationMinValue;
            set => SetProperty(ref _exposureCompensationMinValue, value);
        }

        /// <summary>
        /// Upper bound copied from the camera; IncrementExposureCompensationValue stops once the
        /// current value is no longer below it.
        /// </summary>
        public double ExposureCompensationMaxValue
        {
            get => _exposureCompensationMaxValue;
            set => SetProperty(ref _exposureCompensationMaxValue, value);
        }

        /// <summary>
        /// Formatted with ConvertExposureCompensationDisplayValue, so positive values carry an
        /// explicit plus sign.
        /// </summary>
        public string ExposureCompensationDisplayValue
        {
            get => _exposureCompensationDisplayValue;
            set => SetProperty(ref _exposureCompensationDisplayValue, value);
        }

        public string ExposureCompensationDisplayMinValue
        {
            get => _exposureCompensationDisplayMinValue;
            set => SetProperty(ref _exposureCompensationDisplayMinValue, value);
        }

        public string ExposureCompensationDisplayMaxValue
        {
            get => _exposureCompensationDisplayMaxValue;
            set => SetProperty(ref _exposureCompensationDisplayMaxValue, value);
        }

        private bool _canExposureCompensationValueChange;
        private double _exposureCompensationValue;
        private double _exposureCompensationMinValue;
        private double _exposureCompensationMaxValue;
        private string _exposureCompensationDisplayValue;
        private string _exposureCompensationDisplayMinValue;
        private string _exposureCompensationDisplayMaxValue;

        /// <summary>
        /// Invoked with the slider's final value; a null argument is ignored, and the value is sent
        /// as-is in ExposureCompensationChangedAction.
        /// </summary>
        public DelegateCommand<double?> OnExposureCompensationValueChanged =>
            _onExposureCompensationValueChanged ?? (_onExposureCompensationValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeExposureCompensation(value); },
                    _ => CanExposureCompensationValueChange)
                .ObservesProperty(() => CanExposureCompensationValueChange));

        /// <summary>
        /// Fired while the slider moves: it only reformats the display text and dispatches nothing,
        /// so dragging does not send a stream of actions.
        /// </summary>
        public DelegateCommand OnExposureCompensationValueChanging =>
            _onExposureCompensationValueChanging ?? (_onExposureCompensationValueChanging =
                new DelegateCommand(() => { UpdateExposureCompensationDisplayValue(); },
                                    () => CanExposureCompensationValueChange)
                .ObservesProperty(() => CanExposureCompensationValueChange));

        /// <summary>
        /// Step-down button; it shares the same enable flag as the slider.
        /// </summary>
        public DelegateCommand OnExposureCompensationDecrementClicked =>
            _onExposureCompensationDecrementClicked ?? (_onExposureCompensationDecrementClicked =
                new DelegateCommand(DecrementExposureCompensationValue,
                                    () => CanExposureCompensationValueChange)
                .ObservesProperty(() => CanExposureCompensationValueChange));

        public DelegateCommand OnExposureCompensationIncrementClicked =>
            _onExposureCompensationIncrementClicked ?? (_onExposureCompensationIncrementClicked =
                new DelegateCommand(IncrementExposureCompensationValue,
                                    () => CanExposureCompensationValueChange)
                .ObservesProperty(() => CanExposureCompensationValueChange));

        /// <summary>
        /// Command fields are filled lazily by the ?? in each getter, so every command is created
        /// once on first read and ObservesProperty is registered only once.
        /// </summary>
        private DelegateCommand<double?> _onExposureCompensationValueChanged;
        private DelegateCommand _onExposureCompensationValueChanging;
        private DelegateCommand _onExposureCompensationDecrementClicked;
        private DelegateCommand _onExposureCompensationIncrementClicked;

        /// <summary>
        /// A null argument sends nothing; otherwise the slider's value is dispatched unchanged.
        /// </summary>
        private void ChangeExposureCompensation(double? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureCompensationChangedAction() { ExposureCompensationValue = value.Value });
            }
        }

        /// <summary>
        /// Formats the numeric ExposureCompensationValue into the display text without dispatching
        /// anything.
        /// </summary>
        private void UpdateExposureCompensationDisplayValue()
        {
            ExposureCompensationDisplayValue = ConvertExposureCompensationDisplayValue(ExposureCompensationValue);
        }

        /// <summary>
        /// The check uses the current value before subtracting 0.25. Example: value 1.0 with
        /// minimum -3 dispatches 0.75; the property itself keeps 1.0 until the store notifies and
        /// UpdateExposureCompensation copies the new value.
        /// </summary>
        private void DecrementExposureCompensationValue()
        {
            if (ExposureCompensationMinValue < ExposureCompensationValue)
            {
                _store.Dispatch(new ExposureCompensationChangedAction()
                { ExposureCompensationValue = ExposureCompensationValue - 0.25 });
            }
        }

        /// <summary>
        /// Mirror of the decrement: value 1.0 with maximum 3 dispatches 1.25, and nothing is sent
        /// once the value is no longer below the maximum.
        /// </summary>
        private void IncrementExposureCompensationValue()
        {
            if (ExposureCompensationMaxValue > ExposureCompensationValue)
            {
                _store.Dispatch(new ExposureCompensationChangedAction()
                { ExposureCompensationValue = ExposureCompensationValue + 0.25 });
            }
        }

        /// <summary>
        /// The dependency check decides whether the section is filled or emptied; the flag is
        /// assigned first because the branch below reads it back.
        /// </summary>
        private void UpdateExposureCompensation(CameraInformation info)
        {
            CanExposureCompensationValueChange = InformationViewDependencyList.Instance.CheckDependency(
                        info, ViewDependencyFunction.ExposureCompensation) == CanUseStatus.Enable;
            if (CanExposureCompensationValueChange)
            {
                // Current, minimum and maximum are copied together so the slider range and thumb
                // always come from the same camera snapshot.
                ExposureCompensationValue = info.Exposure.Entity.ExposureCompensationCurrentValue;
                ExposureCompensationMinValue = info.Exposure.Entity.ExposureCompensationMinValue;
                ExposureCompensationMaxValue = info.Exposure.Entity.ExposureCompensationMaxValue;
                // Display strings are derived from the same info values rather than from the
                // properties just set, so they match the numbers exactly.
                ExposureCompensationDisplayValue =
                    ConvertExposureCompensationDisplayValue(info.Exposure.Entity.ExposureCompensationCurrentValue);
                ExposureCompensationDisplayMinValue =
                    ConvertExposureCompensationDisplayValue(info.Exposure.Entity.ExposureCompensationMinValue);
                ExposureCompensationDisplayMaxValue =
                    ConvertExposureCompensationDisplayValue(info.Exposure.Entity.ExposureCompensationMaxValue);
            }
            else
            {
                ClearExposureCompensation();
            }
        }

        /// <summary>
        /// Empties the section to zeros and empty strings without touching its enable flag.
        /// </summary>
        private void ClearExposureCompensation()
        {
            // Chained assignment runs right to left, setting the value, then the minimum, then the
            // maximum, each raising its own change notification.
            ExposureCompensationMaxValue = ExposureCompensationMinValue = ExposureCompensationValue = 0;
            ExposureCompensationDisplayMaxValue = ExposureCompensationDisplayMinValue =
                ExposureCompensationDisplayValue = string.Empty;
        }

        /// <summary>
        /// Only positive values get a plus sign: 0.5 gives "+0.5", 0 gives "0", -1.25 gives
        /// "-1.25". Formatting uses the current culture's decimal separator.
        /// </summary>
        private string ConvertExposureCompensationDisplayValue(double input)
        {
            if (input > 0)
            {
                return "+" + input.ToString();
            }
            return input.ToString();
        }
        #endregion

        #region 露出(ISO/Gain/アナログゲイン)部
        /// <summary>
        /// Starts true so the gain section is the default layout, the same one ClearExposureGain
        /// restores.
        /// </summary>
        private bool _gainVisibility = true;
        private bool _gainValueVisibility = true;
        /// <summary>
        /// Snapshot of the camera's gain list, used to turn an index-slider position into a gain
        /// value and to format the value under the thumb.
        /// </summary>
        private List<double> _gainValueList = new List<double>();
        /// <summary>
        /// Snapshot of the camera's ISO list, used the same way for the ISO index slider.
        /// </summary>
        private List<int> _isoValueList = new List<int>();

        /// <summary>
        /// Gain and ISO share one area: after UpdateExposureGain IsoVisibility is always the
        /// negation of this flag.
        /// </summary>
        public bool GainVisibility
        {
            get => _gainVisibility;
            set => SetProperty(ref _gainVisibility, value);
        }

        /// <summary>
        /// OR of the mode, continuous and index flags, computed at the end of UpdateExposureGain,
        /// so the whole gain group is enabled when any single control is usable.
        /// </summary>
        public bool CanGainParametersChange
        {
            get => _canGainParametersChange;
            set => SetProperty(ref _canGainParametersChange, value);
        }

        public bool CanGainModeChange
        {
            get => _canGainModeChange;
            set => SetProperty(ref _canGainModeChange, value);
        }

        /// <summary>
        /// Copied from the camera's current gain mode; ChangeGainMode reads it back when building
        /// the action it dispatches.
        /// </summary>
        public bool IsGainAutoSelected
        {
            get => _isGainAutoSelected;
            set => SetProperty(ref _isGainAutoSelected, value);
        }

        /// <summary>
        /// Continuous gain slider visibility; while gain is shown, exactly one of this and
        /// GainValueCountVisibility is true.
        /// </summary>
        public bool GainValueVisibility
        {
            get => _gainValueVisibility;
            set => SetProperty(ref _gainValueVisibility, value);
        }

        /// <summary>
        /// Enables the continuous gain slider and its step buttons; forced false when the index
        /// slider is in use.
        /// </summary>
        public bool CanGainValueChange
        {
            get => _canGainValueChange;
            set => SetProperty(ref _canGainValueChange, value);
        }

        /// <summary>
        /// Continuous gain value and its bounds, copied from the camera on every refresh whichever
        /// slider is visible.
        /// </summary>
        public double GainValue
        {
            get => _gainValue;
            set => SetProperty(ref _gainValue, value);
        }

        public double GainMinValue
        {
            get => _gainMinValue;
            set => SetProperty(ref _gainMinValue, value);
        }

        public double GainMaxValue
        {
            get => _gainMaxValue;
            set => SetProperty(ref _gainMaxValue, value);
        }

        /// <summary>
        /// Formatted with one decimal by ConvertGainDisplayValue, whereas the minimum and maximum
        /// strings use plain ToString.
        /// </summary>
        public string GainDisplayValue
        {
            get => _gainDisplayValue;
            set => SetProperty(ref _gainDisplayValue, value);
        }

        public string GainDisplayMaxValue
        {
            get => _gainDisplayMaxValue;
            set => SetProperty(ref _gainDisplayMaxValue, value);
        }

        public string GainDisplayMinValue
        {
            get => _gainDisplayMinValue;
            set => SetProperty(ref _gainDisplayMinValue, value);
        }

        /// <summary>
        /// Index-slider visibility, true only when CanSelectGainList accepted the camera's gain
        /// list and gain is shown.
        /// </summary>
        public bool GainValueCountVisibility
        {
            get => _gainValueCountVisibility;
            set => SetProperty(ref _gainValueCountVisibility, value);
        }

        /// <summary>
        /// Enables the index slider and its step buttons; forced false when the continuous slider
        /// is in use.
        /// </summary>
        public bool CanGainValueCountChange
        {
            get => _canGainValueCountChange;
            set => SetProperty(ref _canGainValueCountChange, value);
        }

        /// <summary>
        /// Position in _gainValueList, from 0 to GainMaxValueCount; it is 0 when the camera's gain
        /// is not in the list.
        /// </summary>
        public int GainValueCount
        {
            get => _gainValueCount;
            set => SetProperty(ref _gainValueCount, value);
        }

        /// <summary>
        /// Always 0 after an update; the decrement guard compares against it.
        /// </summary>
        public int GainMinValueCount
        {
            get => _gainMinValueCount;
            set => SetProperty(ref _gainMinValueCount, value);
        }

        /// <summary>
        /// Last index of the gain list, or 0 for an empty list, so with an empty list both bounds
        /// are 0 and neither step button dispatches.
        /// </summary>
        public int GainMaxValueCount
        {
            get => _gainMaxValueCount;
            set => SetProperty(ref _gainMaxValueCount, value);
        }

        /// <summary>
        /// Text for the index slider, looked up from _gainValueList at the current index and
        /// formatted with one decimal.
        /// </summary>
        public string GainValueCountDisplayValue
        {
            get => _gainValueCountDisplayValue;
            set => SetProperty(ref _gainValueCountDisplayValue, value);
        }

        public string GainValueCountDisplayMaxValue
        {
            get => _gainValueCountDisplayMaxValue;
            set => SetProperty(ref _gainValueCountDisplayMaxValue, value);
        }

        public string GainValueCountDisplayMinValue
        {
            get => _gainValueCountDisplayMinValue;
            set => SetProperty(ref _gainValueCountDisplayMinValue, value);
        }

        private bool _canGainParametersChange;
        private bool _canGainModeChange;
        private bool _isGainAutoSelected;
        private bool _canGainValueChange;
        private double _gainValue;
        private double _gainMinValue;
        private double _gainMaxValue;
        private string _gainDisplayValue;
        private string _gainDisplayMinValue;
        private string _gainDisplayMaxValue;
        private bool _gainValueCountVisibility;
        private bool _canGainValueCountChange;
        private int _gainValueCount;
        private int _gainMinValueCount;
        private int _gainMaxValueCount;
        private string _gainValueCountDisplayValue;
        private string _gainValueCountDisplayMinValue;
        private string _gainValueCountDisplayMaxValue;

        /// <summary>
        /// ISO has only an index slider; its visibility is set to the opposite of GainVisibility in
        /// UpdateExposureGain.
        /// </summary>
        public bool IsoVisibility
        {
            get => _isoVisibility;
            set => SetProperty(ref _isoVisibility, value);
        }
        /// <summary>
        /// OR of the ISO mode and value flags, computed at the end of UpdateExposureGain.
        /// </summary>
        public bool CanIsoParametersChange
        {
            get => _canIsoParametersChange;
            set => SetProperty(ref _canIsoParametersChange, value);
        }

        public bool CanIsoModeChange
        {
            get => _canIsoModeChange;
            set => SetProperty(ref _canIsoModeChange, value);
        }

        /// <summary>
        /// Copied from the camera's current ISO mode and read back by ChangeIsoMode when
        /// dispatching.
        /// </summary>
        public bool IsIsoAutoSelected
        {
            get => _isIsoAutoSelected;
            set => SetProperty(ref _isIsoAutoSelected, value);
        }

        /// <summary>
        /// Enables the ISO index slider and its step buttons from the Iso dependency check.
        /// </summary>
        public bool CanIsoValueCountChange
        {
            get => _canIsoValueCountChange;
            set => SetProperty(ref _canIsoValueCountChange, value);
        }

        /// <summary>
        /// Position in _isoValueList; 0 when the camera's ISO value is not in the list.
        /// </summary>
        public int IsoValueCount
        {
            get => _isoValueCount;
            set => SetProperty(ref _isoValueCount, value);
        }

        public int IsoMinValueCount
        {
            get => _isoMinValueCount;
            set => SetProperty(ref _isoMinValueCount, value);
        }

        /// <summary>
        /// Last index of the ISO list, or 0 when the list is empty.
        /// </summary>
        public int IsoMaxValueCount
        {
            get => _isoMaxValueCount;
            set => SetProperty(ref _isoMaxValueCount, value);
        }

        /// <summary>
        /// ISO values are integers, so the text is the plain number with no decimals.
        /// </summary>
        public string IsoValueCountDisplayValue
        {
            get => _isoValueCountDisplayValue;
            set => SetProperty(ref _isoValueCountDisplayValue, value);
        }

        public string IsoValueCountDisplayMaxValue
        {
            get => _isoValueCountDisplayMaxValue;
            set => SetProperty(ref _isoValueCountDisplayMaxValue, value);
        }

        public string IsoValueCountDisplayMinValue
        {
            get => _isoValueCountDisplayMinValue;
            set => SetProperty(ref _isoValueCountDisplayMinValue, value);
        }

        private bool _isoVisibility;
        private bool _canIsoParametersChange;
        private bool _canIsoModeChange;
        private bool _isIsoAutoSelected;
        private bool _canIsoValueCountChange;
        private int _isoValueCount;
        private int _isoMinValueCount;
        private int _isoMaxValueCount;
        private string _isoValueCountDisplayValue;
        private string _isoValueCountDisplayMinValue;
        private string _isoValueCountDisplayMaxValue;

        /// <summary>
        /// Mode toggle; the argument is only tested for null and the mode itself comes from
        /// IsGainAutoSelected.
        /// </summary>
        public DelegateCommand<bool?> OnGainModeChanged =>
            _onGainModeChanged ?? (_onGainModeChanged =
                new DelegateCommand<bool?>(
                    value => { ChangeGainMode(value); },
                    _ => CanGainModeChange)
                .ObservesProperty(() => CanGainModeChange));

        /// <summary>
        /// Continuous slider release: dispatches the raw double gain value.
        /// </summary>
        public DelegateCommand<double?> OnGainValueChanged =>
            _onGainValueChanged ?? (_onGainValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeGain(value); },
                    _ => CanGainValueChange)
                .ObservesProperty(() => CanGainValueChange));

        /// <summary>
        /// Continuous slider drag: only reformats GainDisplayValue.
        /// </summary>
        public DelegateCommand OnGainValueChanging =>
            _onGainValueChanging ?? (_onGainValueChanging =
                new DelegateCommand(() => { UpdateGainDisplayValue(); },
                                    () => CanGainValueChange)
                .ObservesProperty(() => CanGainValueChange));

        public DelegateCommand OnGainDecrementClicked =>
            _onGainDecrementClicked ?? (_onGainDecrementClicked =
                new DelegateCommand(DecrementGainValue,
                                    () => CanGainValueChange)
                .ObservesProperty(() => CanGainValueChange));

        public DelegateCommand OnGainIncrementClicked =>
            _onGainIncrementClicked ?? (_onGainIncrementClicked =
                new DelegateCommand(IncrementGainValue,
                                    () => CanGainValueChange)
                .ObservesProperty(() => CanGainValueChange));

        /// <summary>
        /// Index slider release: the double argument is a slider position that ChangeGainValueCount
        /// maps through _gainValueList.
        /// </summary>
        public DelegateCommand<double?> OnGainValueCountChanged =>
            _onGainValueCountChanged ?? (_onGainValueCountChanged =
                new DelegateCommand<double?>(
                    value => { ChangeGainValueCount(value); },
                    _ => CanGainValueCountChange)
                .ObservesProperty(() => CanGainValueCountChange));

        /// <summary>
        /// Index slider drag: only reformats GainValueCountDisplayValue.
        /// </summary>
        public DelegateCommand OnGainValueCountChanging =>
            _onGainValueCountChanging ?? (_onGainValueCountChanging =
                new DelegateCommand(() => { UpdateGainValueCountDisplayValue(); },
                                    () => CanGainValueCountChange)
                .ObservesProperty(() => CanGainValueCountChange));

        /// <summary>
        /// Index-slider step buttons dispatch the same decrement and increment actions as the
        /// continuous ones; only their bounds checks differ.
        /// </summary>
        public DelegateCommand OnGainValueCountDecrementClicked =>
            _onGainValueCountDecrementClicked ?? (_onGainValueCountDecrementClicked =
                new DelegateCommand(DecrementGainValueCount,
                                    () => CanGainValueCountChange)
                .ObservesProperty(() => CanGainValueCountChange));

        public DelegateCommand OnGainValueCountIncrementClicked =>
            _onGainValueCountIncrementClicked ?? (_onGainValueCountIncrementClicked =
                new DelegateCommand(IncrementGainValueCount,
                                    () => CanGainValueCountChange)
                .ObservesProperty(() => CanGainValueCountChange));

        /// <summary>
        /// ISO mode toggle; as with gain, the mode sent comes from IsIsoAutoSelected.
        /// </summary>
        public DelegateCommand<bool?> OnIsoModeChanged =>
            _onIsoModeChanged ?? (_onIsoModeChanged =
                new DelegateCommand<bool?>(
                    value => { ChangeIsoMode(value); },
                    _ => CanIsoModeChange)
                .ObservesProperty(() => CanIsoModeChange));

        /// <summary>
        /// ISO slider release: the argument is an index into _isoValueList.
        /// </summary>
        public DelegateCommand<double?> OnIsoValueCountChanged =>
            _onIsoValueCountChanged ?? (_onIsoValueCountChanged =
                new DelegateCommand<double?>(
                    value => { ChangeIsoValueCount(value); },
                    _ => CanIsoValueCountChange)
                .ObservesProperty(() => CanIsoValueCountChange));

        public DelegateCommand OnIsoValueCountChanging =>
            _onIsoValueCountChanging ?? (_onIsoValueCountChanging =
            new DelegateCommand(() => { UpdateIsoValueCountDisplayValue(); },
                                () => CanIsoValueCountChange)
                .ObservesProperty(() => CanIsoValueCountChange));

        public DelegateCommand OnIsoValueCountDecrementClicked =>
            _onIsoValueCountDecrementClicked ?? (_onIsoValueCountDecrementClicked =
                new DelegateCommand(DecrementIsoValueCount,
                                    () => CanIsoValueCountChange)
                .ObservesProperty(() => CanIsoValueCountChange));

        public DelegateCommand OnIsoValueCountIncrementClicked =>
            _onIsoValueCountIncrementClicked ?? (_onIsoValueCountIncrementClicked =
                new DelegateCommand(IncrementIsoValueCount,
                                    () => CanIsoValueCountChange)
                .ObservesProperty(() => CanIsoValueCountChange));

        /// <summary>
        /// Lazily created command instances; see the ?? in each getter above.
        /// </summary>
        private DelegateCommand<bool?> _onGainModeChanged;
        private DelegateCommand<double?> _onGainValueChanged;
        private DelegateCommand _onGainValueChanging;
        private DelegateCommand _onGainDecrementClicked;
        private DelegateCommand _onGainIncrementClicked;
        private DelegateCommand<double?> _onGainValueCountChanged;
        private DelegateCommand _onGainValueCountChanging;
        private DelegateCommand _onGainValueCountDecrementClicked;
        private DelegateCommand _onGainValueCountIncrementClicked;
        private DelegateCommand<bool?> _onIsoModeChanged;
        private DelegateCommand<double?> _onIsoValueCountChanged;
        private DelegateCommand _onIsoValueCountChanging;
        private DelegateCommand _onIsoValueCountDecrementClicked;
        private DelegateCommand _onIsoValueCountIncrementClicked;

        /// <summary>
        /// A null argument sends nothing; otherwise Auto or Normal is chosen from
        /// IsGainAutoSelected, not from the argument's true or false.
        /// </summary>
        private void ChangeGainMode(bool? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureGainModeChangedAction()
                { Mode = IsGainAutoSelected ? GainMode.Auto : GainMode.Normal });
            }
        }

        /// <summary>
        /// Sends the continuous slider's value unchanged; null is ignored.
        /// </summary>
        private void ChangeGain(double? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureGainChangedAction()
                { GainValue = value.Value });
            }
        }

        /// <summary>
        /// Formats the current GainValue with one decimal, e.g. 6 gives "6.0".
        /// </summary>
        private void UpdateGainDisplayValue()
        {
            GainDisplayValue = ConvertGainDisplayValue(GainValue);
        }

        /// <summary>
        /// The action carries no value, so the new gain is decided by whatever handles
        /// ExposureGainDecrementAction; this method only stops at the minimum.
        /// </summary>
        private void DecrementGainValue()
        {
            if (GainMinValue < GainValue)
            {
                _store.Dispatch(new ExposureGainDecrementAction());
            }
        }

        /// <summary>
        /// Sends ExposureGainIncrementAction only while the current gain is below GainMaxValue.
        /// </summary>
        private void IncrementGainValue()
        {
            if (GainMaxValue > GainValue)
            {
                _store.Dispatch(new ExposureGainIncrementAction());
            }
        }

        /// <summary>
        /// Casting truncates the slider position: with list [0, 6, 12] a value of 1.0 or 1.7 gives
        /// index 1 and dispatches gain 6, while 3.0 fails the Count check and sends nothing.
        /// </summary>
        private void ChangeGainValueCount(double? value)
        {
            if (value is not null && _gainValueList.Count() > (int)value)
            {
                _store.Dispatch(new ExposureGainChangedAction()
                { GainValue = _gainValueList[(int)value] });
            }
        }

        /// <summary>
        /// Looks up the gain at the current index and formats it; when the index is past the end of
        /// the list the old text stays.
        /// </summary>
        private void UpdateGainValueCountDisplayValue()
        {
            if (_gainValueList.Count() > GainValueCount)
            {
                GainValueCountDisplayValue = ConvertGainDisplayValue(_gainValueList[GainValueCount]);
            }
        }

        /// <summary>
        /// Guard is on indexes, not values: at index 0 nothing is sent.
        /// </summary>
        private void DecrementGainValueCount()
        {
            if (GainMinValueCount < GainValueCount)
            {
                _store.Dispatch(new ExposureGainDecrementAction());
            }
        }

        /// <summary>
        /// Sends the increment only while the index is below the last list index.
        /// </summary>
        private void IncrementGainValueCount()
        {
            if (GainMaxValueCount > GainValueCount)
            {
                _store.Dispatch(new ExposureGainIncrementAction());
            }
        }

        /// <summary>
        /// Auto or Normal is taken from IsIsoAutoSelected; the argument only blocks a null.
        /// </summary>
        private void ChangeIsoMode(bool? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureIsoModeChangedAction()
                {
                    Mode = IsIsoAutoSelected ? IsoMode.Auto : IsoMode.Normal
                });
            }
        }

        /// <summary>
        /// Same index mapping as the gain list: position 2.0 with list [100, 200, 400] dispatches
        /// ISO 400; position 3.0 sends nothing.
        /// </summary>
        private void ChangeIsoValueCount(double? value)
        {
            if (value is not null && _isoValueList.Count() > (int)value)
            {
                _store.Dispatch(new ExposureIsoChangedAction()
                { IsoValue = _isoValueList[(int)value] });
            }
        }

        /// <summary>
        /// Formats the ISO value at the current index, leaving the old text when the index is out
        /// of range.
        /// </summary>
        private void UpdateIsoValueCountDisplayValue()
        {
            if (_isoValueList.Count() > IsoValueCount)
            {
                IsoValueCountDisplayValue = ConvertIsoDisplayValue(_isoValueList[IsoValueCount]);
            }
        }

        /// <summary>
        /// Step actions carry no value; the store side picks the neighbouring ISO.
        /// </summary>
        private void DecrementIsoValueCount()
        {
            if (IsoMinValueCount < IsoValueCount)
            {
                _store.Dispatch(new ExposureIsoDecrementAction());
            }
        }

        private void IncrementIsoValueCount()
        {
            if (IsoMaxValueCount > IsoValueCount)
            {
                _store.Dispatch(new ExposureIsoIncrementAction());
            }
        }

        /// <summary>
        /// Fills both the gain and ISO parts from one exposure snapshot; gain visibility is decided
        /// first because the ISO part is its inverse.
        /// </summary>
        private void UpdateExposureGain(CameraInformation info)
        {
            var exposure = info.Exposure.Entity;
            // Assigned before the branch below because the branch reads the property back.
            GainVisibility = IsGainVisibility(exposure);
            CanGainModeChange = InformationViewDependencyList.Instance.CheckDependency(
                info, ViewDependencyFunction.GainMode) == CanUseStatus.Enable;
            // Kept in a local rather than a property because it feeds whichever of the two gain
            // sliders is active.
            var canGainChange = InformationViewDependencyList.Instance.CheckDependency(
                info, ViewDependencyFunction.Gain) == CanUseStatus.Enable;
            if (GainVisibility)
            {
                // List mode: the index slider is shown and receives the Gain permission, and the
                // continuous slider is hidden and disabled.
                if (CanSelectGainList(exposure))
                {
                    GainValueVisibility = false;
                    CanGainValueChange = false;
                    GainValueCountVisibility = true;
                    CanGainValueCountChange = canGainChange;
                }
                else
                {
                    // Continuous mode: the opposite arrangement, with the same Gain permission
                    // moved to the continuous slider.
                    GainValueVisibility = true;
                    CanGainValueChange = canGainChange;
                    GainValueCountVisibility = false;
                    CanGainValueCountChange = false;
                }
            }
            else
            {
                // Gain hidden (ISO mode): both gain sliders are hidden and disabled.
                GainValueVisibility = CanGainValueChange = false;
                GainValueCountVisibility = CanGainValueCountChange = false;
            }
            // Values are copied whatever the visibility, so switching layouts later never shows
            // stale numbers.
            IsGainAutoSelected = exposure.CurrentGainMode == GainMode.Auto;
            GainMinValue = exposure.GainMinValue;
            GainMaxValue = exposure.GainMaxValue;
            GainValue = exposure.GainValue;
            GainDisplayValue = ConvertGainDisplayValue(exposure.GainValue);
            GainDisplayMinValue = exposure.GainMinValue.ToString();
            GainDisplayMaxValue = exposure.GainMaxValue.ToString();

            // The list is replaced on every refresh, so slider positions are always interpreted
            // against the latest camera list.
            _gainValueList = exposure.GainList;
            GainMinValueCount = 0;
            // Four entries give GainMaxValueCount 3; an empty list gives 0, the same as the
            // minimum.
            GainMaxValueCount = _gainValueList.Count() > 0 ? _gainValueList.Count() - 1 : 0;
            // Select with index then FirstOrDefault finds the first position of an exact double
            // match: list [0, 3, 6, 9] with gain 6 gives 2, and a gain of 5 is not contained, so
            // the position falls back to 0.
            GainValueCount = exposure.GainList.Contains(exposure.GainValue) ? _gainValueList.Select((item, index) => new { Index = index, Item = item }).FirstOrDefault(item => item.Item == exposure.GainValue).Index : 0;
            GainValueCountDisplayValue = ConvertGainDisplayValue(exposure.GainValue);
            // FirstOrDefault and LastOrDefault return 0 for an empty list, which is then shown as
            // "0".
            GainValueCountDisplayMinValue = _gainValueList.FirstOrDefault().ToString();
            GainValueCountDisplayMaxValue = _gainValueList.LastOrDefault().ToString();
            // Computed after all three individual flags are final.
            CanGainParametersChange = CanGainModeChange || CanGainValueChange || CanGainValueCountChange;

            // ISO is shown exactly when gain is hidden, i.e. when the camera supports the combined
            // mode and is in ISO.
            IsoVisibility = !GainVisibility;
            CanIsoModeChange = InformationViewDependencyList.Instance.CheckDependency(
                                                info, ViewDependencyFunction.IsoMode) == CanUseStatus.Enable;
            CanIsoValueCountChange = InformationViewDependencyList.Instance.CheckDependency(
                                                info, ViewDependencyFunction.Iso) == CanUseStatus.Enable;
            IsIsoAutoSelected = exposure.CurrentIsoMode == IsoMode.Auto;

            _isoValueList = exposure.IsoList;
            IsoMinValueCount = 0;
            IsoMaxValueCount = _isoValueList.Count() > 0 ? _isoValueList.Count() - 1 : 0;
            // Same first-match lookup as the gain index; an ISO value missing from the list puts
            // the slider at position 0.
            IsoValueCount = exposure.IsoList.Contains(exposure.IsoValue) ? _isoValueList.Select((item, index) => new { Index = index, Item = item }).FirstOrDefault(item => item.Item == exposure.IsoValue).Index : 0;
            IsoValueCountDisplayValue = ConvertIsoDisplayValue(exposure.IsoValue);
            IsoValueCountDisplayMinValue = _isoValueList.FirstOrDefault().ToString();
            IsoValueCountDisplayMaxValue = _isoValueList.LastOrDefault().ToString();
            // Enables the ISO group when either its mode toggle or its value slider is usable.
            CanIsoParametersChange = CanIsoModeChange || CanIsoValueCountChange;
        }

        /// <summary>
        /// True when the camera has no ISO/gain mode switch at all, or has one set to Gain; false
        /// only when the switch exists and is set to something else.
        /// </summary>
        private bool IsGainVisibility(Exposure exposure)
        {
            if (!exposure.CanUseIsoGainMode ||
               (exposure.CanUseIsoGainMode && exposure.CurrentIsoGainMode == IsoGainMode.Gain))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// All three must hold: gain increment supported, increment set to Normal, and a gain list
        /// available. Otherwise the continuous gain slider is used.
        /// </summary>
        private bool CanSelectGainList(Exposure exposure)
        {
            if (exposure.CanUseGainIncrement
               && exposure.CurrentGainIncrement == GainIncrement.Normal
               && exposure.CanUseGainList)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns to the default layout: gain visible with its continuous slider, ISO hidden,
        /// every gain and ISO control disabled and all values zero or empty.
        /// </summary>
        private void ClearExposureGain()
        {
            IsoVisibility = false;
            GainVisibility = GainValueVisibility = true;
            CanGainValueChange = CanGainValueCountChange = CanGainParametersChange = CanGainModeChange = false;
            IsGainAutoSelected = false;
            GainMinValueCount = GainValueCount = GainMaxValueCount = 0;
            GainMaxValue = GainMinValue = GainValue = 0;
            GainValueCountDisplayMinValue = GainValueCountDisplayMaxValue =
            GainValueCountDisplayValue = GainDisplayMaxValue = GainDisplayMinValue = GainDisplayValue = string.Empty;
            CanIsoValueCountChange = CanIsoParametersChange = CanIsoModeChange = false;
            IsIsoAutoSelected = false;
            IsoMaxValueCount = IsoValueCount = IsoMinValueCount = 0;
            IsoValueCountDisplayMaxValue = IsoValueCountDisplayMinValue = IsoValueCountDisplayValue
                                                        = string.Empty;
        }

        /// <summary>
        /// One decimal place in the current culture: 6 gives "6.0", 12.34 gives "12.3".
        /// </summary>
        private string ConvertGainDisplayValue(double input)
        {
            return input.ToString("F1");
        }

        /// <summary>
        /// Plain integer text, e.g. 400 gives "400".
        /// </summary>
        private string ConvertIsoDisplayValue(int input)
        {
            return input.ToString();
        }
        #endregion

        #region 露出(絞り値(アイリス))部
        /// <summary>
        /// Either the F-number list or the T-value list, chosen by ExtractIrisValueList for the
        /// camera's current F/T mode.
        /// </summary>
        private List<double> _irisValueList = new List<double>();
        /// <summary>
        /// Keyed by iris value times 100, rounded; each entry gives the F-number and ND value used
        /// together at that iris position when the ND filter is in Auto mode.
        /// </summary>
        private Dictionary<int, FnoNdPair> _irisFnoNdCombination = new Dictionary<int, FnoNdPair>();
        /// <summary>
        /// Sentinel iris value; an iris value exactly equal to it is displayed as Resources.closed
        /// and gets no F or T prefix.
        /// </summary>
        private readonly double closed = ((double)ushort.MaxValue) / 100;
        /// <summary>
        /// Cached on each update so ChangeIrisDisplayValue, which runs during a drag without info,
        /// still knows which unit prefix to show.
        /// </summary>
        private IrisFTMode _currentFTMode;

        /// <summary>
        /// OR of the iris mode and value flags, set at the end of UpdateIris.
        /// </summary>
        public bool CanIrisParametersChange
        {
            get => _canIrisParametersChange;
            set => SetProperty(ref _canIrisParametersChange, value);
        }

        public bool CanIrisModeChange
        {
            get => _canIrisModeChange;
            set => SetProperty(ref _canIrisModeChange, value);
        }

        public bool IsIrisAutoSelected
        {
            get => _isIrisAutoSelected;
            set => SetProperty(ref _isIrisAutoSelected, value);
        }

        public bool CanIrisValueChange
        {
            get => _canIrisValueChange;
            set => SetProperty(ref _canIrisValueChange, value);
        }

        /// <summary>
        /// Position in _irisValueList; 0 when the camera's current value is not in the list.
        /// </summary>
        public int IrisValueCount
        {
            get => _irisValueCount;
            set => SetProperty(ref _irisValueCount, value);
        }

        public int IrisMinValueCount
        {
            get => _irisMinValueCount;
            set => SetProperty(ref _irisMinValueCount, value);
        }

        /// <summary>
        /// Last index of the iris list, or 0 when the list is empty.
        /// </summary>
        public int IrisMaxValueCount
        {
            get => _irisMaxValueCount;
            set => SetProperty(ref _irisMaxValueCount, value);
        }

        /// <summary>
        /// Current value text with its F or T prefix; the minimum and maximum strings are produced
        /// without a prefix.
        /// </summary>
        public string IrisDisplayValue
        {
            get => _irisDisplayValue;
            set => SetProperty(ref _irisDisplayValue, value);
        }

        public string IrisDisplayMaxValue
        {
            get => _irisDisplayMaxValue;
            set => SetProperty(ref _irisDisplayMaxValue, value);
        }

        public string IrisDisplayMinValue
        {
            get => _irisDisplayMinValue;
            set => SetProperty(ref _irisDisplayMinValue, value);
        }

        private bool _canIrisParametersChange;
        private bool _canIrisModeChange;
        private bool _isIrisAutoSelected;
        private bool _canIrisValueChange;
        /// <summary>
        /// When true, the iris step buttons dispatch even at the ends of the list, leaving the
        /// limit to the store side.
        /// </summary>
        private bool _canUseShift;
        private int _irisValueCount;
        private int _irisMinValueCount;
        private int _irisMaxValueCount;
        private string _irisDisplayValue;
        private string _irisDisplayMinValue;
        private string _irisDisplayMaxValue;

        /// <summary>
        /// The argument is not used at all: the mode is read from IsIrisAutoSelected, and there is
        /// no null check.
        /// </summary>
        public DelegateCommand<bool?> OnIrisModeChanged =>
            _onIrisModeChanged ?? (_onIrisModeChanged =
                new DelegateCommand<bool?>(
                    value => { ChangeIrisMode(); },
                    _ => CanIrisModeChange)
                .ObservesProperty(() => CanIrisModeChange));

        /// <summary>
        /// Slider release: the argument is an index into _irisValueList.
        /// </summary>
        public DelegateCommand<double?> OnIrisValueChanged =>
            _onIrisValueChanged ?? (_onIrisValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeIris(value); },
                    _ => CanIrisValueChange)
                .ObservesProperty(() => CanIrisValueChange));

        /// <summary>
        /// Slider drag: refreshes the iris text and, in ND Auto mode, the ND display as well.
        /// </summary>
        public DelegateCommand OnIrisValueChanging =>
            _onIrisValueChanging ?? (_onIrisValueChanging =
                new DelegateCommand(() => { ChangeIrisDisplayValue(); },
                                    () => CanIrisValueChange)
                .ObservesProperty(() => CanIrisValueChange));

        public DelegateCommand OnIrisDecrementClicked =>
            _onIrisDecrementClicked ?? (_onIrisDecrementClicked =
                new DelegateCommand(DecrementIrisValue,
                                    () => CanIrisValueChange)
                .ObservesProperty(() => CanIrisValueChange));

        public DelegateCommand OnIrisIncrementClicked =>
            _onIrisIncrementClicked ?? (_onIrisIncrementClicked =
                new DelegateCommand(IncrementIrisValue,
                                    () => CanIrisValueChange)
                .ObservesProperty(() => CanIrisValueChange));

        private DelegateCommand<bool?> _onIrisModeChanged;
        private DelegateCommand<double?> _onIrisValueChanged;
        private DelegateCommand _onIrisValueChanging;
        private DelegateCommand _onIrisDecrementClicked;
        private DelegateCommand _onIrisIncrementClicked;

        /// <summary>
        /// Dispatches Auto or Normal from the current IsIrisAutoSelected property.
        /// </summary>
        private void ChangeIrisMode()
        {
            _store.Dispatch(new ExposureIrisModeChangedAction()
            { Mode = IsIrisAutoSelected ? IrisMode.Auto : IrisMode.Normal });
        }

        /// <summary>
        /// Truncates the slider position to an index; a position at or past the list length sends
        /// nothing.
        /// </summary>
        private void ChangeIris(double? value)
        {
            if (value is not null && _irisValueList.Count() > (int)value)
            {
                _store.Dispatch(new ExposureIrisChangedAction()
                { IrisValue = _irisValueList[(int)value] });
            }
        }

        /// <summary>
        /// Reformats using IsNdFilterAutoSelected and the cached F/T mode, since no info object is
        /// available during a drag.
        /// </summary>
        private void ChangeIrisDisplayValue()
        {
            if (_irisValueList.Count() > IrisValueCount)
            {
                IrisDisplayValue = ConvertIrisCurrentDisplayValue(_irisValueList[IrisValueCount], IsNdFilterAutoSelected, _currentFTMode);
                // In ND Auto mode the iris position also determines an ND value, so the ND display
                // follows the drag locally without dispatching anything.
                if (IsNdFilterAutoSelected && TryExtractNdFromCombination(_irisValueList[IrisValueCount], out var nd))
                {
                    UpdateNdFilterCurrentValue(nd);
                }
            }
        }

        /// <summary>
        /// Either shift support or not yet being at index 0 allows the dispatch; the action carries
        /// no value.
        /// </summary>
        private void DecrementIrisValue()
        {
            if (_canUseShift || IrisMinValueCount < IrisValueCount)
            {
                _store.Dispatch(new ExposureIrisDecrementAction());
            }
        }

        /// <summary>
        /// Either shift support or not yet being at the last index allows the dispatch.
        /// </summary>
        private void IncrementIrisValue()
        {
            if (_canUseShift || IrisMaxValueCount > IrisValueCount)
            {
                _store.Dispatch(new ExposureIrisIncrementAction());
            }
        }

        /// <summary>
        /// Copies list, combination table and F/T mode first, because the index and display
        /// computations below depend on them.
        /// </summary>
        private void UpdateIris(CameraInformation info)
        {
            _irisValueList = ExtractIrisValueList(info.Exposure.Entity);
            _irisFnoNdCombination = info.Exposure.Entity.DiaphragmToFnoNdCombinationList;
            _currentFTMode = info.Exposure.Entity.CurrentIrisFTMode;
            CanIrisModeChange = InformationViewDependencyList.Instance.CheckDependency(
                                                        info, ViewDependencyFunction.IrisMode) == CanUseStatus.Enable;
            IsIrisAutoSelected = info.Exposure.Entity.CurrentIrisMode == IrisMode.Auto;
            CanIrisValueChange = InformationViewDependencyList.Instance.CheckDependency(
                                                    info, ViewDependencyFunction.Iris) == CanUseStatus.Enable;
            // The shift capability is taken from the F-number flag in FNo mode and from the
            // T-value flag in any other mode.
            _canUseShift = info.Exposure.Entity.CurrentIrisFTMode == IrisFTMode.FNo ? info.Exposure.Entity.CanUseIrisShift : info.Exposure.Entity.CanUseIrisTShift;
            IrisMinValueCount = 0;
            // Any avoids a negative maximum for an empty list: three values give 2, none gives 0.
            IrisMaxValueCount = _irisValueList.Any() ? _irisValueList.Count() - 1 : 0;
            // IndexOf on the list matching the current F/T mode, falling back to 0 when the value
            // is absent.
            IrisValueCount = ExtractIrisValueIndex(info.Exposure.Entity);
            // Uses the F-number or T-value according to mode and reads the ND mode from info
            // rather than IsNdFilterAutoSelected, which UpdateNdFilter has not yet refreshed at
            // this point.
            IrisDisplayValue = ConvertIrisCurrentDisplayValue(info.Exposure.Entity.CurrentIrisFTMode == IrisFTMode.FNo ? info.Exposure.Entity.IrisValue : info.Exposure.Entity.IrisTValue, info.Exposure.Entity.CurrentNdFilterMode == NdFilterMode.Auto, info.Exposure.Entity.CurrentIrisFTMode);
            // Minimum and maximum are the first and last list entries without a unit prefix; an
            // empty list gives 0 and is formatted as 0.0.
            IrisDisplayMinValue = ConvertIrisDisplayValue(_irisValueList.FirstOrDefault(), info.Exposure.Entity.CurrentNdFilterMode == NdFilterMode.Auto);
            IrisDisplayMaxValue = ConvertIrisDisplayValue(_irisValueList.LastOrDefault(), info.Exposure.Entity.CurrentNdFilterMode == NdFilterMode.Auto);
            // Enables the iris group when either the mode toggle or the value slider is usable.
            CanIrisParametersChange = CanIrisModeChange || CanIrisValueChange;
        }

        /// <summary>
        /// FNo mode uses the F-number list; every other mode uses the T-value list.
        /// </summary>
        private List<double> ExtractIrisValueList(Exposure exposure)
        {
            if (exposure.CurrentIrisFTMode == IrisFTMode.FNo)
            {
                return exposure.IrisList;
            }
            return exposure.IrisTValueList;
        }

        /// <summary>
        /// Example: list [2.8, 4, 5.6] with value 4 returns 1; a value of 3.5 is not in the list
        /// and returns 0 instead of IndexOf's -1.
        /// </summary>
        private int ExtractIrisValueIndex(Exposure exposure)
        {
            var valueList = exposure.CurrentIrisFTMode == IrisFTMode.FNo ? exposure.IrisList : exposure.IrisTValueList;
            var value = exposure.CurrentIrisFTMode == IrisFTMode.FNo ? exposure.IrisValue : exposure.IrisTValue;
            if (!valueList.Contains(value))
            {
                return 0;
            }
            return valueList.IndexOf(value);
        }

        /// <summary>
        /// Rounding before the cast matters: 5.6 times 100 may come out slightly below 560, which a
        /// bare (int) cast would truncate to 559 and miss the key. Without a match the iris value
        /// itself is returned.
        /// </summary>
        private double ExtractFnoFromCombination(double irisValue)
        {
            if (_irisFnoNdCombination.TryGetValue((int)Math.Round(irisValue * 100), out var pair))
            {
                return pair.Fno;
            }
            else
            {
                return irisValue;
            }
        }

        /// <summary>
        /// Same key as ExtractFnoFromCombination; on a miss nd is 0 and false is returned, so
        /// callers leave the ND display alone.
        /// </summary>
        private bool TryExtractNdFromCombination(double irisValue, out int nd)
        {
            if (_irisFnoNdCombination.TryGetValue((int)Math.Round(irisValue * 100), out var pair))
            {
                nd = pair.NdFilter;
                return true;
            }
            else
            {
                nd = 0;
                return false;
            }
        }

        /// <summary>
        /// Disables every iris control and empties its numbers and texts.
        /// </summary>
        private void ClearIris()
        {
            CanIrisValueChange = CanIrisParametersChange = CanIrisModeChange = false;
            IsIrisAutoSelected = false;
            IrisMaxValueCount = IrisValueCount = IrisMinValueCount = 0;
            IrisDisplayMaxValue = IrisDisplayMinValue = IrisDisplayValue = string.Empty;
        }

        /// <summary>
        /// The closed sentinel gets no prefix. Example: T mode, value 2.8, ND not Auto gives "T" +
        /// "2.8" = "T2.8".
        /// </summary>
        private string ConvertIrisCurrentDisplayValue(double input, bool isNdFilterAuto, IrisFTMode modeFT)
        {
            return (input == closed ? string.Empty : ConvertUnitDisplay(modeFT)) + ConvertIrisDisplayValue(input, isNdFilterAuto);
        }
        /// <summary>
        /// Closed comes first, then the ND Auto case, which shows the F-number paired with this
        /// iris position instead of the raw value.
        /// </summary>
        private string ConvertIrisDisplayValue(double input, bool isNdFilterAuto)
        {
            if (input == closed)
            {
                return Resources.closed;
            }
            if (isNdFilterAuto)
            {
                var fno = ExtractFnoFromCombination(input);
                // The precision is derived from the number actually shown, so a looked-up 5.6
                // prints "5.6" even if the raw key value had more digits.
                return fno.ToString(ConvertSignificantFigures(fno));
            }
            return input.ToString(ConvertSignificantFigures(input));
        }

        /// <summary>
        /// Only TValue gives "T"; every other mode, including FNo, gives "F".
        /// </summary>
        private string ConvertUnitDisplay(IrisFTMode mode)
        {
            return mode == IrisFTMode.TValue ? "T" : "F";
        }

        /// <summary>
        /// Picks a fixed-point format with at least one decimal. Examples: 2.8 becomes "2.8" with
        /// one decimal, so "F1"; 1.25 has two decimals, so "F2"; 4 has no point, so "F1" and the
        /// caller prints "4.0"; 10 trims to "1" and also gets "F1". With a culture whose decimal
        /// separator is not '.', no point is found and "F1" is used.
        /// </summary>
        private string ConvertSignificantFigures(double input)
        {
            var text = input.ToString().TrimEnd('0');
            var pointIndex = text.IndexOf('.');
            if (pointIndex != -1)
            {
                var decimals = text.Substring(pointIndex + 1).Length;
                if (decimals > 1)
                {
                    return "F" + decimals.ToString();
                }
            }
            return "F1";
        }
        #endregion

        #region 露出(NDフィルタ)部
        /// <summary>
        /// Snapshot of the camera's ND list, used to map slider positions to ND values and to find
        /// neighbours for the step buttons.
        /// </summary>
        private List<int> _ndFilterValueList = new List<int>();

        /// <summary>
        /// OR of the ND mode and value flags, set at the end of UpdateNdFilter.
        /// </summary>
        public bool CanNdFilterParametersChange
        {
            get => _canNdFilterParametersChange;
            set => SetProperty(ref _canNdFilterParametersChange, value);
        }

        public bool CanNdFilterModeChange
        {
            get => _canNdFilterModeChange;
            set => SetProperty(ref _canNdFilterModeChange, value);
        }

        /// <summary>
        /// Copied from the camera in UpdateNdFilter; ChangeIrisDisplayValue reads it to decide
        /// whether the ND display follows the iris.
        /// </summary>
        public bool IsNdFilterAutoSelected
        {
            get => _isNdFilterAutoSelected;
            set => SetProperty(ref _isNdFilterAutoSelected, value);
        }

        public bool CanNdFilterValueChange
        {
            get => _canNdFilterValueChange;
            set => SetProperty(ref _canNdFilterValueChange, value);
        }

        /// <summary>
        /// Position in _ndFilterValueList; 0 when the current ND value is missing from the list.
        /// </summary>
        public int NdFilterValueCount
        {
            get => _ndFilterValueCount;
            set => SetProperty(ref _ndFilterValueCount, value);
        }

        /// <summary>
        /// Scale factor for the ND display, in percent. Zero means no scaling; see
        /// CalculationEnhancedNdFilter.
        /// </summary>
        public int EnhancedNdFilterValue
        {
            get => _enhancedNdFilterValue;
            set => SetProperty(ref _enhancedNdFilterValue, value);
        }

        /// <summary>
        /// Already formatted strings (e.g. "OFF" or "1/64") for the slider ends, scaled by
        /// CalculationEnhancedNdFilter.
        /// </summary>
        public string NdFilterMinValue
        {
            get => _ndFilterMinValue;
            set => SetProperty(ref _ndFilterMinValue, value);
        }

        public string NdFilterMaxValue
        {
            get => _ndFilterMaxValue;
            set => SetProperty(ref _ndFilterMaxValue, value);
        }

        public int NdFilterMinValueCount
        {
            get => _ndFilterMinValueCount;
            set => SetProperty(ref _ndFilterMinValueCount, value);
        }

        /// <summary>
        /// Last index of the ND list, or 0 when the list is empty.
        /// </summary>
        public int NdFilterMaxValueCount
        {
            get => _ndFilterMaxValueCount;
            set => SetProperty(ref _ndFilterMaxValueCount, value);
        }

        /// <summary>
        /// Text for the current ND value, rewritten by UpdateNdFilter, by a slider drag and by an
        /// iris drag in ND Auto mode.
        /// </summary>
        public string NdFilterDisplayValue
        {
            get => _ndFilterDisplayValue;
            set => SetProperty(ref _ndFilterDisplayValue, value);
        }

        private bool _canNdFilterParametersChange;
        private bool _canNdFilterModeChange;
        private bool _isNdFilterAutoSelected;
        private bool _canNdFilterValueChange;
        private string _ndFilterMinValue;
        private string _ndFilterMaxValue;
        private int _enhancedNdFilterValue;
        private int _ndFilterValueCount;
        private int _ndFilterMinValueCount;
        private int _ndFilterMaxValueCount;
        private string _ndFilterDisplayValue;

        /// <summary>
        /// Unlike the gain, ISO and iris toggles, this one dispatches straight from the argument.
        /// </summary>
        public DelegateCommand<bool?> OnNdFilterModeChanged =>
            _onNdFilterModeChanged ?? (_onNdFilterModeChanged =
                new DelegateCommand<bool?>(
                    value => { ChangeNdFilterMode(value); },
                    _ => CanNdFilterModeChange)
                .ObservesProperty(() => CanNdFilterModeChange));

        /// <summary>
        /// Slider release: the argument is an index into _ndFilterValueList.
        /// </summary>
        public DelegateCommand<double?> OnNdFilterValueChanged =>
            _onNdFilterValueChanged ?? (_onNdFilterValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeNdFilter(value); },
                    _ => CanNdFilterValueChange)
                .ObservesProperty(() => CanNdFilterValueChange));

        public DelegateCommand OnNdFilterValueChanging =>
            _onNdFilterValueChanging ?? (_onNdFilterValueChanging =
                new DelegateCommand(() => { ChangeNdFilterDisplayValue(); },
                                    () => CanNdFilterValueChange)
                .ObservesProperty(() => CanNdFilterValueChange));

        public DelegateCommand OnNdFilterDecrementClicked =>
            _onNdFilterDecrementClicked ?? (_onNdFilterDecrementClicked =
                new DelegateCommand(DecrementNdFilterValue,
                                    () => CanNdFilterValueChange)
                .ObservesProperty(() => CanNdFilterValueChange));

        public DelegateCommand OnNdFilterIncrementClicked =>
            _onNdFilterIncrementClicked ?? (_onNdFilterIncrementClicked =
                new DelegateCommand(IncrementNdFilterValue,
                                    () => CanNdFilterValueChange)
                .ObservesProperty(() => CanNdFilterValueChange));

        private DelegateCommand<bool?> _onNdFilterModeChanged;
        private DelegateCommand<double?> _onNdFilterValueChanged;
        private DelegateCommand _onNdFilterValueChanging;
        private DelegateCommand _onNdFilterDecrementClicked;
        private DelegateCommand _onNdFilterIncrementClicked;

        /// <summary>
        /// true maps to Auto and false to Normal; null sends nothing.
        /// </summary>
        private void ChangeNdFilterMode(bool? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureNdFilterModeChangedAction()
                { Mode = value.Value ? NdFilterMode.Auto : NdFilterMode.Normal });
            }
        }

        /// <summary>
        /// Truncates the position to an index and sends the list value at it; a position at or past
        /// the end sends nothing.
        /// </summary>
        private void ChangeNdFilter(double? value)
        {
            if (value is not null && _ndFilterValueList.Count() > (int)value)
            {
                _store.Dispatch(new ExposureNdFilterChangedAction()
                { NdFilter = _ndFilterValueList[(int)value] });
            }
        }

        /// <summary>
        /// Formats the list value at the current index while the slider moves; nothing is
        /// dispatched.
        /// </summary>
        private void ChangeNdFilterDisplayValue()
        {
            if (_ndFilterValueList.Count() > NdFilterValueCount)
            {
                NdFilterDisplayValue = ConvertNdFilterToDisplayString(_ndFilterValueList[NdFilterValueCount]);
            }
        }

        /// <summary>
        /// Unlike gain and iris, the target value is chosen here: the list entry one position down
        /// is sent. Example: list [0, 4, 16, 64] at index 2 sends 4.
        /// </summary>
        private void DecrementNdFilterValue()
        {
            if (NdFilterMinValueCount < NdFilterValueCount)
            {
                _store.Dispatch(new ExposureNdFilterChangedAction()
                { NdFilter = _ndFilterValueList[NdFilterValueCount - 1] });
            }
        }

        /// <summary>
        /// Sends the list entry one position up: the same list at index 2 sends 64; at the last
        /// index nothing is sent.
        /// </summary>
        private void IncrementNdFilterValue()
        {
            if (NdFilterMaxValueCount > NdFilterValueCount)
            {
                _store.Dispatch(new ExposureNdFilterChangedAction()
                { NdFilter = _ndFilterValueList[NdFilterValueCount + 1] });
            }
        }

        /// <summary>
        /// Copies list, mode and permissions, then the index and the scaled display strings.
        /// </summary>
        private void UpdateNdFilter(CameraInformation info)
        {
            _ndFilterValueList = info.Exposure.Entity.NdFilterList;
            CanNdFilterModeChange = InformationViewDependencyList.Instance.CheckDependency(
                                                info, ViewDependencyFunction.NDMode) == CanUseStatus.Enable;
            IsNdFilterAutoSelected = info.Exposure.Entity.CurrentNdFilterMode == NdFilterMode.Auto;
            CanNdFilterValueChange = InformationViewDependencyList.Instance.CheckDependency(
                                                info, ViewDependencyFunction.NDFilter) == CanUseStatus.Enable;
            NdFilterMinValueCount = 0;
            // Four entries give 3, an empty list gives 0.
            NdFilterMaxValueCount = info.Exposure.Entity.NdFilterList.Count() > 0 ? info.Exposure.Entity.NdFilterList.Count() - 1 : 0;
            // First-match lookup of the current ND value in the list; a missing value puts the
            // slider at position 0.
            NdFilterValueCount = info.Exposure.Entity.NdFilterList.Contains(info.Exposure.Entity.NdFilterValue) ? info.Exposure.Entity.NdFilterList.Select((item, index) => new { Index = index, Item = item }).FirstOrDefault(item => item.Item == info.Exposure.Entity.NdFilterValue).Index : 0;
            // The scale factor has to be set before the display strings below, because
            // CalculationEnhancedNdFilter reads it.
            EnhancedNdFilterValue = info.EnhancedNdFilterValue.Entity;
            // The current value, the first entry and the last entry all pass through the same
            // scaling before formatting; an empty list gives 0 for both ends.
            NdFilterDisplayValue = ConvertNdFilterToDisplayString(CalculationEnhancedNdFilter(info.Exposure.Entity.NdFilterValue));
            NdFilterMinValue = ConvertNdFilterToDisplayString(CalculationEnhancedNdFilter(info.Exposure.Entity.NdFilterList.FirstOrDefault()));
            NdFilterMaxValue = ConvertNdFilterToDisplayString(CalculationEnhancedNdFilter(info.Exposure.Entity.NdFilterList.LastOrDefault()));
            // Enables the ND group when either the mode toggle or the value slider is usable.
            CanNdFilterParametersChange = CanNdFilterModeChange || CanNdFilterValueChange;
        }

        /// <summary>
        /// Moves the ND slider and text locally to match an ND value taken from the iris
        /// combination table; nothing is dispatched, and a value missing from the list puts the
        /// slider at 0.
        /// </summary>
        private void UpdateNdFilterCurrentValue(int ndFilterValue)
        {
            NdFilterValueCount = _ndFilterValueList.Contains(ndFilterValue) ? _ndFilterValueList.Select((item, index) => new { Index = index, Item = item }).FirstOrDefault(item => item.Item == ndFilterValue).Index : 0;
            NdFilterDisplayValue = ConvertNdFilterToDisplayString(CalculationEnhancedNdFilter(ndFilterValue));
        }

        /// <summary>
        /// Disables the ND controls and empties their texts; the list snapshot is left as it is.
        /// </summary>
        private void ClearNdFilter()
        {
            CanNdFilterValueChange = CanNdFilterParametersChange = CanNdFilterModeChange = false;
            IsNdFilterAutoSelected = false;
            NdFilterMaxValueCount = NdFilterValueCount = NdFilterMinValueCount = 0;
            NdFilterMinValue = NdFilterMaxValue = NdFilterDisplayValue = string.Empty;
        }

        /// <summary>
        /// null gives an empty string, 0 gives "OFF", any other value n gives "1/n"; e.g. 16 gives
        /// "1/16".
        /// </summary>
        private string ConvertNdFilterToDisplayString(int? input)
        {
            return input switch
            {
                null => string.Empty,
                0 => "OFF",
                _ => "1/" + input.Value.ToString(),
            };
        }

        /// <summary>
        /// Integer arithmetic with 0 treated as 1. Examples: 8 with factor 200 gives 16; 0 with
        /// factor 200 gives 2; 3 with factor 150 gives 4 (450/100 truncated); 0 with factor 50
        /// gives 0 and so still shows "OFF"; a factor of 0 or a null input leaves the value
        /// unchanged.
        /// </summary>
        private int? CalculationEnhancedNdFilter(int? input)
        {
            if (input is not null && EnhancedNdFilterValue != 0)
            {
                input = (input == 0 ? 1 : input) * EnhancedNdFilterValue / 100;
            }
            return input;
        }
        #endregion

        #region 撮影モード部
        /// <summary>
        /// List of modes offered by the camera, from which the nine CanSelect flags are derived.
        /// </summary>
        private List<ShootingMode> _shootingModeList;
        /// <summary>
        /// Local record of the highlighted mode, written both by store updates and by clicks;
        /// ChangeShootingMode compares against it to avoid dispatching a mode that is already
        /// selected.
        /// </summary>
        private ShootingMode _currentShootingMode;

        /// <summary>
        /// Each of the nine modes has a CanSelect flag, which enables its button command, and a
        /// Does...Selected flag, which marks it as the chosen one.
        /// </summary>
        public bool CanSelectFullAutoMode
        {
            get => _canSelectFullAutoMode;
            set => SetProperty(ref _canSelectFullAutoMode, value);
        }

        public bool DoesFullAutoModeSelected
        {
            get => _doesFullAutoModeSelected;
            set => SetProperty(ref _doesFullAutoModeSelected, value);
        }

        public bool CanSelectAutoMode
        {
            get => _canSelectAutoMode;
            set => SetProperty(ref _canSelectAutoMode, value);
        }

        public bool DoesAutoModeSelected
        {
            get => _doesAutoModeSelected;
            set => SetProperty(ref _doesAutoModeSelected, value);
        }

        public bool CanSelectTvMode
        {
            get => _canSelectTvMode;
            set => SetProperty(ref _canSelectTvMode, value);
        }

        public bool DoesTvModeSelected
        {
            get => _doesTvModeSelected;
            set => SetProperty(ref _doesTvModeSelected, value);
        }

        public bool CanSelectAvMode
        {
            get => _canSelectAvMode;
            set => SetProperty(ref _canSelectAvMode, value);
        }

        public bool DoesAvModeSelected
        {
            get => _doesAvModeSelected;
            set => SetProperty(ref _doesAvModeSelected, value);
        }

        public bool CanSelectManualMode
        {
            get => _canSelectManualMode;
            set => SetProperty(ref _canSelectManualMode, value);
        }

        public bool DoesManualModeSelected
        {
            get => _doesManualModeSelected;
            set => SetProperty(ref _doesManualModeSelected, value);
        }

        public bool CanSelectPortraitMode
        {
            get => _canSelectPortraitMode;
            set => SetProperty(ref _canSelectPortraitMode, value);
        }

        public bool DoesPortraitModeSelected
        {
            get => _doesPortraitModeSelected;
            set => SetProperty(ref _doesPortraitModeSelected, value);
        }

        public bool CanSelectSportsMode
        {
            get => _canSelectSportsMode;
            set => SetProperty(ref _canSelectSportsMode, value);
        }

        public bool DoesSportsModeSelected
        {
            get => _doesSportsModeSelected;
            set => SetProperty(ref _doesSportsModeSelected, value);
        }

        public bool CanSelectLowlightMode
        {
            get => _canSelectLowlightMode;
            set => SetProperty(ref _canSelectLowlightMode, value);
        }

        public bool DoesLowlightModeSelected
        {
            get => _doesLowlightModeSelected;
            set => SetProperty(ref _doesLowlightModeSelected, value);
        }

        public bool CanSelectSpotlightMode
        {
            get => _canSelectSpotlightMode;
            set => SetProperty(ref _canSelectSpotlightMode, value);
        }

        public bool DoesSpotlightModeSelected
        {
            get => _doesSpotlightModeSelected;
            set => SetProperty(ref _doesSpotlightModeSelected, value);
        }

        private bool _canSelectFullAutoMode;
        private bool _doesFullAutoModeSelected;
        private bool _canSelectAutoMode;
        private bool _doesAutoModeSelected;
        private bool _canSelectTvMode;
        private bool _doesTvModeSelected;
        private bool _canSelectAvMode;
        private bool _doesAvModeSelected;
        private bool _canSelectManualMode;
        private bool _doesManualModeSelected;
        private bool _canSelectPortraitMode;
        private bool _doesPortraitModeSelected;
        private bool _canSelectSportsMode;
        private bool _doesSportsModeSelected;
        private bool _canSelectLowlightMode;
        private bool _doesLowlightModeSelected;
        private bool _canSelectSpotlightMode;
        private bool _doesSpotlightModeSelected;

        /// <summary>
        /// Each mode button calls ChangeShootingMode with its own mode and is enabled only while
        /// that mode is in the camera's list.
        /// </summary>
        public DelegateCommand OnFullAutoModeClicked =>
            _onFullAutoModeClicked ?? (_onFullAutoModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.FullAuto); },
                                    () => CanSelectFullAutoMode)
                .ObservesProperty(() => CanSelectFullAutoMode));

        public DelegateCommand OnAutoModeClicked =>
            _onAutoModeClicked ?? (_onAutoModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Auto); },
                                    () => CanSelectAutoMode)
                .ObservesProperty(() => CanSelectAutoMode));

        public DelegateCommand OnTvModeClicked =>
            _onTvModeClicked ?? (_onTvModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Tv); },
                                    () => CanSelectTvMode)
                .ObservesProperty(() => CanSelectTvMode));

        public DelegateCommand OnAvModeClicked =>
            _onAvModeClicked ?? (_onAvModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Av); },
                                    () => CanSelectAvMode)
                .ObservesProperty(() => CanSelectAvMode));

        public DelegateCommand OnManualModeClicked =>
            _onManualModeClicked ?? (_onManualModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Manual); },
                                    () => CanSelectManualMode)
                .ObservesProperty(() => CanSelectManualMode));

        public DelegateCommand OnPortraitModeClicked =>
            _onPortraitModeClicked ?? (_onPortraitModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Portrait); },
                                    () => CanSelectPortraitMode)
                .ObservesProperty(() => CanSelectPortraitMode));

        public DelegateCommand OnSportsModeClicked =>
            _onSportsModeClicked ?? (_onSportsModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Sports); },
                                    () => CanSelectSportsMode)
                .ObservesProperty(() => CanSelectSportsMode));

        public DelegateCommand OnLowlightModeClicked =>
            _onLowlightModeClicked ?? (_onLowlightModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Lowlight); },
                                    () => CanSelectLowlightMode)
                .ObservesProperty(() => CanSelectLowlightMode));

        public DelegateCommand OnSpotlightModeClicked =>
            _onSpotlightModeClicked ?? (_onSpotlightModeClicked =
                new DelegateCommand(() => { ChangeShootingMode(ShootingMode.Spotlight); },
                                    () => CanSelectSpotlightMode)
                .ObservesProperty(() => CanSelectSpotlightMode));

        private DelegateCommand _onFullAutoModeClicked;
        private DelegateCommand _onAutoModeClicked;
        private DelegateCommand _onTvModeClicked;
        private DelegateCommand _onAvModeClicked;
        private DelegateCommand _onManualModeClicked;
        private DelegateCommand _onPortraitModeClicked;
        private DelegateCommand _onSportsModeClicked;
        private DelegateCommand _onLowlightModeClicked;
        private DelegateCommand _onSpotlightModeClicked;

        /// <summary>
        /// The buttons switch immediately because the selection is updated locally before any
        /// dispatch. Clicking the already-selected mode reasserts the flags and sends nothing;
        /// another mode sends ShootingModeChangedAction once.
        /// </summary>
        private void ChangeShootingMode(ShootingMode mode)
        {
            var before = _currentShootingMode;
            UpdateShootingModeSelect(mode);
            if (before != mode)
            {
                _store.Dispatch(new ShootingModeChangedAction() { Mode = mode });
            }
        }

        /// <summary>
        /// Exactly one of the nine Does flags ends up true when the mode is one of the nine; any
        /// other value leaves all of them false.
        /// </summary>
        private void UpdateShootingModeSelect(ShootingMode mode)
        {
            _currentShootingMode = mode;
            DoesFullAutoModeSelected = _currentShootingMode == ShootingMode.FullAuto;
            DoesAutoModeSelected = _currentShootingMode == ShootingMode.Auto;
            DoesAvModeSelected = _currentShootingMode == ShootingMode.Av;
            DoesTvModeSelected = _currentShootingMode == ShootingMode.Tv;
            DoesManualModeSelected = _currentShootingMode == ShootingMode.Manual;
            DoesPortraitModeSelected = _currentShootingMode == ShootingMode.Portrait;
            DoesSportsModeSelected = _currentShootingMode == ShootingMode.Sports;
            DoesLowlightModeSelected = _currentShootingMode == ShootingMode.Lowlight;
            DoesSpotlightModeSelected = _currentShootingMode == ShootingMode.Spotlight;
        }

        /// <summary>
        /// Unhighlights all nine buttons.
        /// </summary>
        private void ClearShootingMode()
        {
            DoesLowlightModeSelected = DoesSpotlightModeSelected
                                     = DoesSportsModeSelected
                                     = DoesPortraitModeSelected
                                     = DoesAvModeSelected
                                     = DoesTvModeSelected
                                     = DoesManualModeSelected
                                     = DoesAutoModeSelected
                                     = DoesFullAutoModeSelected = false;
        }

        /// <summary>
        /// Each CanSelect flag is simply whether the camera's list contains that mode.
        /// </summary>
        private void UpdateShootingModeList(List<ShootingMode> list, CameraInformation info)
        {
            _shootingModeList = list;
            CanSelectFullAutoMode = _shootingModeList.Contains(ShootingMode.FullAuto);
            CanSelectAutoMode = _shootingModeList.Contains(ShootingMode.Auto);
            CanSelectManualMode = _shootingModeList.Contains(ShootingMode.Manual);
            CanSelectTvMode = _shootingModeList.Contains(ShootingMode.Tv);
            CanSelectAvMode = _shootingModeList.Contains(ShootingMode.Av);
            CanSelectPortraitMode = _shootingModeList.Contains(ShootingMode.Portrait);
            CanSelectSportsMode = _shootingModeList.Contains(ShootingMode.Sports);
            CanSelectLowlightMode = _shootingModeList.Contains(ShootingMode.Lowlight);
            CanSelectSpotlightMode = _shootingModeList.Contains(ShootingMode.Spotlight);
        }

        /// <summary>
        /// Replaces the list with an empty one.
        /// </summary>
        private void ClearShootingModeList()
        {
            _shootingModeList = new List<ShootingMode>();
        }
        #endregion

        #region シャッタースピード部
        /// <summary>
        /// Fixed display order for the mode selector: the camera's modes are shown in this order
        /// regardless of how the camera lists them, and a mode not in this list is never shown.
        /// </summary>
        private readonly List<ShutterSpeedMode> _shutterSortList = new List<ShutterSpeedMode>()
        { ShutterSpeedMode.Auto,
          ShutterSpeedMode.Speed,
          ShutterSpeedMode.Slow,
          ShutterSpeedMode.ClearScan,
          ShutterSpeedMode.SpeedAndSlow,
          ShutterSpeedMode.Angle,
          ShutterSpeedMode.Off,
        };
        /// <summary>
        /// Snapshot of the camera's shutter speed list, used to map slider positions to values.
        /// </summary>
        private List<int> _shutterSpeedValueList = new List<int>();
        /// <summary>
        /// Snapshot of the camera's angle list, used the same way for the angle slider.
        /// </summary>
        private List<double> _angleValueList = new List<double>();

        /// <summary>
        /// OR of the shutter mode and value flags, set at the end of UpdateShutterSpeed.
        /// </summary>
        public bool CanShutterSpeedParametersChange
        {
            get => _canShutterSpeedParametersChange;
            set => SetProperty(ref _canShutterSpeedParametersChange, value);
        }

        public bool CanShutterSpeedModeChange
        {
            get => _canShutterSpeedModeChange;
            set => SetProperty(ref _canShutterSpeedModeChange, value);
        }

        /// <summary>
        /// Replaced as a whole by CreateShutterSpeedModeList on each update, so the view receives
        /// one property change instead of item-by-item notifications.
        /// </summary>
        public ObservableCollection<ObservableShutterSpeedList> ShutterSpeedModeList
        {
            get => _shutterSpeedModeList;
            set => SetProperty(ref _shutterSpeedModeList, value);
        }

        /// <summary>
        /// Nullable so that ClearShutterSpeed can leave the selector with nothing selected.
        /// </summary>
        public ShutterSpeedMode? CurrentShutterSpeedMode
        {
            get => _currentShutterSpeedMode;
            set => SetProperty(ref _currentShutterSpeedMode, value);
        }

        /// <summary>
        /// Starts true; after an update, exactly one of this, AngleVisibility and
        /// ClearScanVisibility is true.
        /// </summary>
        public bool ShutterSpeedVisibility
        {
            get => _shutterSpeedVisibility;
            set => SetProperty(ref _shutterSpeedVisibility, value);
        }

        /// <summary>
        /// Also gates the angle and clear scan commands, so one dependency check enables all three
        /// value controls.
        /// </summary>
        public bool CanShutterValueChange
        {
            get => _canShutterValueChange;
            set => SetProperty(ref _canShutterValueChange, value);
        }

        public string ShutterMinValue
        {
            get => _shutterMinValue;
            set => SetProperty(ref _shutterMinValue, value);
        }

        public string ShutterMaxValue
        {
            get => _shutterMaxValue;
            set => SetProperty(ref _shutterMaxValue, value);
        }

        public string ShutterDisplayValue
        {
            get => _shutterDisplayValue;
            set => SetProperty(ref _shutterDisplayValue, value);
        }

        /// <summary>
        /// Index bounds of the shutter list: the minimum is always 0 and the maximum is the last
        /// index, or 0 when the list is empty.
        /// </summary>
        public int ShutterMinValueCount
        {
            get => _shutterMinValueCount;
            set => SetProperty(ref _shutterMinValueCount, value);
        }

        public int ShutterMaxValueCount
        {
            get => _shutterMaxValueCount;
            set => SetProperty(ref _shutterMaxValueCount, value);
        }

        /// <summary>
        /// Position of the current shutter speed in the list, 0 when it is not found.
        /// </summary>
        public int ShutterValueCount
        {
            get => _shutterValueCount;
            set => SetProperty(ref _shutterValueCount, value);
        }

        /// <summary>
        /// Visible only in Angle mode.
        /// </summary>
        public bool AngleVisibility
        {
            get => _angleVisibility;
            set => SetProperty(ref _angleVisibility, value);
        }

        public string AngleMinValue
        {
            get => _angleMinValue;
            set => SetProperty(ref _angleMinValue, value);
        }

        public string AngleMaxValue
        {
            get => _angleMaxValue;
            set => SetProperty(ref _angleMaxValue, value);
        }

        public string AngleDisplayValue
        {
            get => _angleDisplayValue;
            set => SetProperty(ref _angleDisplayValue, value);
        }

        public int AngleMinValueCount
        {
            get => _angleMinValueCount;
            set => SetProperty(ref _angleMinValueCount, value);
        }

        public int AngleMaxValueCount
        {
            get => _angleMaxValueCount;
            set => SetProperty(ref _angleMaxValueCount, value);
        }

        /// <summary>
        /// Position of the current angle in the angle list, 0 when it is not found.
        /// </summary>
        public int AngleValueCount
        {
            get => _angleValueCount;
            set => SetProperty(ref _angleValueCount, value);
        }

        /// <summary>
        /// Visible only in ClearScan mode; this is a continuous value with min and max rather than
        /// a list.
        /// </summary>
        public bool ClearScanVisibility
        {
            get => _clearScanVisibility;
            set => SetProperty(ref _clearScanVisibility, value);
        }

        public string ClearScanMinDisplayValue
        {
            get => _clearScanMinDisplayValue;
            set => SetProperty(ref _clearScanMinDisplayValue, value);
        }

        public string ClearScanMaxDisplayValue
        {
            get => _clearScanMaxDisplayValue;
            set => SetProperty(ref _clearScanMaxDisplayValue, value);
        }

        public string ClearScanDisplayValue
        {
            get => _clearScanDisplayValue;
            set => SetProperty(ref _clearScanDisplayValue, value);
        }

        /// <summary>
        /// Numeric clear scan bounds and value, used by the step-button guards; the Display strings
        /// are their two-decimal forms.
        /// </summary>
        public double ClearScanMinValue
        {
            get => _clearScanMinValue;
            set => SetProperty(ref _clearScanMinValue, value);
        }

        public double ClearScanMaxValue
        {
            get => _clearScanMaxValue;
            set => SetProperty(ref _clearScanMaxValue, value);
        }

        public double ClearScanValue
        {
            get => _clearScanValue;
            set => SetProperty(ref _clearScanValue, value);
        }

        private bool _canShutterSpeedParametersChange;
        private bool _canShutterSpeedModeChange;
        private bool _shutterSpeedVisibility = true;
        private ObservableCollection<ObservableShutterSpeedList> _shutterSpeedModeList = new ObservableCollection<ObservableShutterSpeedList>();
        private ShutterSpeedMode? _currentShutterSpeedMode;
        private bool _canShutterValueChange;
        private string _shutterMinValue;
        private string _shutterMaxValue;
        private string _shutterDisplayValue;
        private int _shutterMinValueCount;
        private int _shutterMaxValueCount;
        private int _shutterValueCount;
        private bool _angleVisibility;
        private string _angleMinValue;
        private string _angleMaxValue;
        private string _angleDisplayValue;
        private int _angleMinValueCount;
        private int _angleMaxValueCount;
        private int _angleValueCount;
        private bool _clearScanVisibility;
        private string _clearScanMinDisplayValue;
        private string _clearScanMaxDisplayValue;
        private string _clearScanDisplayValue;
        private double _clearScanMinValue;
        private double _clearScanMaxValue;
        private double _clearScanValue;

        /// <summary>
        /// Mode selector change: a null selection is ignored, otherwise the mode is dispatched.
        /// </summary>
        public DelegateCommand<ShutterSpeedMode?> OnShutterSpeedModeSelectionChanged =>
            _onShutterSpeedModeSelectionChanged ?? (_onShutterSpeedModeSelectionChanged =
                new DelegateCommand<ShutterSpeedMode?>(
                    value => { ChangeShutterSpeedMode(value); },
                    _ => CanShutterSpeedModeChange)
                .ObservesProperty(() => CanShutterSpeedModeChange));

        /// <summary>
        /// Shutter slider release: the argument is an index into _shutterSpeedValueList.
        /// </summary>
        public DelegateCommand<double?> OnShutterValueChanged =>
            _onShutterValueChanged ?? (_onShutterValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeShutterSpeed(value); },
                    _ => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnShutterValueChanging =>
            _onShutterValueChanging ?? (_onShutterValueChanging =
                new DelegateCommand(() => { UpdateShutterDisplayValue(); },
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnShutterDecrementClicked =>
            _onShutterDecrementClicked ?? (_onShutterDecrementClicked =
                new DelegateCommand(DecrementShutterValue,
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnShutterIncrementClicked =>
            _onShutterIncrementClicked ?? (_onShutterIncrementClicked =
                new DelegateCommand(IncrementShutterValue,
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        /// <summary>
        /// Angle slider release: the argument is an index into _angleValueList.
        /// </summary>
        public DelegateCommand<double?> OnAngleValueChanged =>
            _onAngleValueChanged ?? (_onAngleValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeAngle(value); },
                    _ => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnAngleValueChanging =>
            _onAngleValueChanging ?? (_onAngleValueChanging =
                new DelegateCommand(() => { UpdateAngleDisplayValue(); },
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnAngleDecrementClicked =>
            _onAngleDecrementClicked ?? (_onAngleDecrementClicked =
                new DelegateCommand(DecrementAngleValue,
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnAngleIncrementClicked =>
            _onAngleIncrementClicked ?? (_onAngleIncrementClicked =
                new DelegateCommand(IncrementAngleValue,
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        /// <summary>
        /// Clear scan slider release: the argument is the value itself, not an index.
        /// </summary>
        public DelegateCommand<double?> OnClearScanValueChanged =>
            _onClearScanValueChanged ?? (_onClearScanValueChanged =
                new DelegateCommand<double?>(
                    value => { ChangeClearScan(value); },
                    _ => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnClearScanValueChanging =>
            _onClearScanValueChanging ?? (_onClearScanValueChanging =
                new DelegateCommand(() => { UpdateClearScanDisplayValue(); },
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnClearScanDecrementClicked =>
            _onClearScanDecrementClicked ?? (_onClearScanDecrementClicked =
                new DelegateCommand(DecrementClearScanValue,
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        public DelegateCommand OnClearScanIncrementClicked =>
            _onClearScanIncrementClicked ?? (_onClearScanIncrementClicked =
                new DelegateCommand(IncrementClearScanValue,
                                    () => CanShutterValueChange)
                .ObservesProperty(() => CanShutterValueChange));

        private DelegateCommand<ShutterSpeedMode?> _onShutterSpeedModeSelectionChanged;
        private DelegateCommand<double?> _onShutterValueChanged;
        private DelegateCommand _onShutterValueChanging;
        private DelegateCommand _onShutterDecrementClicked;
        private DelegateCommand _onShutterIncrementClicked;
        private DelegateCommand<double?> _onAngleValueChanged;
        private DelegateCommand _onAngleValueChanging;
        private DelegateCommand _onAngleDecrementClicked;
        private DelegateCommand _onAngleIncrementClicked;
        private DelegateCommand<double?> _onClearScanValueChanged;
        private DelegateCommand _onClearScanValueChanging;
        private DelegateCommand _onClearScanDecrementClicked;
        private DelegateCommand _onClearScanIncrementClicked;

        /// <summary>
        /// Sends the selected mode unchanged; null, as when the list is being cleared, sends
        /// nothing.
        /// </summary>
        private void ChangeShutterSpeedMode(ShutterSpeedMode? mode)
        {
            if (mode is not null)
            {
                _store.Dispatch(new ExposureShutterSpeedModeChangedAction() { Mode = mode.Value });
            }
        }

        /// <summary>
        /// Truncates the slider position to an index; a position at or past the end sends nothing.
        /// </summary>
        private void ChangeShutterSpeed(double? value)
        {
            if (value is not null && _shutterSpeedValueList.Count() > (int)value)
            {
                _store.Dispatch(new ExposureShutterSpeedChangedAction()
                { ShutterSpeedValue = _shutterSpeedValueList[(int)value] });
            }
        }

        /// <summary>
        /// Formats the speed at the current index while dragging, keeping the old text when the
        /// index is out of range.
        /// </summary>
        private void UpdateShutterDisplayValue()
        {
            if (_shutterSpeedValueList.Count() > ShutterValueCount)
            {
                ShutterDisplayValue = ConvertShutterSpeedDisplayValue(_shutterSpeedValueList[ShutterValueCount]);
            }
        }

        /// <summary>
        /// Step actions carry no value; this guard only stops at index 0.
        /// </summary>
        private void DecrementShutterValue()
        {
            if (ShutterMinValueCount < ShutterValueCount)
            {
                _store.Dispatch(new ExposureShutterSpeedDecrementAction());
            }
        }

        /// <summary>
        /// Sends the increment only while the index is below the last list position.
        /// </summary>
        private void IncrementShutterValue()
        {
            if (ShutterMaxValueCount > ShutterValueCount)
            {
                _store.Dispatch(new ExposureShutterSpeedIncrementAction());
            }
        }

        /// <summary>
        /// Maps the truncated position into the angle list; out of range sends nothing.
        /// </summary>
        private void ChangeAngle(double? value)
        {
            if (value is not null && _angleValueList.Count() > (int)value)
            {
                _store.Dispatch(new ExposureAngleChangedAction() { AngleValue = _angleValueList[(int)value] });
            }
        }

        /// <summary>
        /// Two-decimal text for the angle at the current index while dragging.
        /// </summary>
        private void UpdateAngleDisplayValue()
        {
            if (_angleValueList.Count() > AngleValueCount)
            {
                AngleDisplayValue = ConvertAngleDisplayValue(_angleValueList[AngleValueCount]);
            }
        }

        /// <summary>
        /// Stops at index 0; the value step itself is left to the handler of the action.
        /// </summary>
        private void DecrementAngleValue()
        {
            if (AngleMinValueCount < AngleValueCount)
            {
                _store.Dispatch(new ExposureAngleDecrementAction());
            }
        }

        private void IncrementAngleValue()
        {
            if (AngleMaxValueCount > AngleValueCount)
            {
                _store.Dispatch(new ExposureAngleIncrementAction());
            }
        }

        /// <summary>
        /// Continuous value sent unchanged; only null is filtered.
        /// </summary>
        private void ChangeClearScan(double? value)
        {
            if (value is not null)
            {
                _store.Dispatch(new ExposureClearScanChangedAction() { ClearScanValue = value.Value });
            }
        }

        /// <summary>
        /// Two-decimal text for the current ClearScanValue, e.g. 60.5 gives "60.50".
        /// </summary>
        private void UpdateClearScanDisplayValue()
        {
            ClearScanDisplayValue = ConvertClearScanDisplayValue(ClearScanValue);
        }

        /// <summary>
        /// Compares numeric values rather than indexes, because clear scan has no list.
        /// </summary>
        private void DecrementClearScanValue()
        {
            if (ClearScanMinValue < ClearScanValue)
            {
                _store.Dispatch(new ExposureClearScanDecrementAction());
            }
        }

        private void IncrementClearScanValue()
        {
            if (ClearScanMaxValue > ClearScanValue)
            {
                _store.Dispatch(new ExposureClearScanIncrementAction());
            }
        }

        /// <summary>
        /// Fills the three mutually exclusive shutter controls (list, angle and clear scan) from
        /// one snapshot; all three are filled every time, and only visibility depends on the mode.
        /// </summary>
        private void UpdateShutterSpeed(CameraInformation info)
        {
            ShutterMinValueCount = 0;
            // The mode list is rebuilt before CurrentShutterSpeedMode is set, so the selector
            // already contains the mode it is asked to select.
            CreateShutterSpeedModeList(info.Exposure.Entity.ShutterSpeedModeList);
            CurrentShutterSpeedMode = info.Exposure.Entity.CurrentShutterSpeedMode;

            _shutterSpeedValueList = info.Exposure.Entity.ShutterSpeedList;
            ShutterMaxValueCount = info.Exposure.Entity.ShutterSpeedList.Count() > 0 ?
                                    info.Exposure.Entity.ShutterSpeedList.Count() - 1 : 0;
            // First-match index of the current speed; a speed missing from the list puts the
            // slider at 0.
            ShutterValueCount = info.Exposure.Entity.ShutterSpeedList.Contains(info.Exposure.Entity.ShutterSpeedValue) ? info.Exposure.Entity.ShutterSpeedList.Select((item, index) => new { Index = index, Item = item }).FirstOrDefault(item => item.Item == info.Exposure.Entity.ShutterSpeedValue).Index : 0;
            // An empty list yields 0 from FirstOrDefault, which is passed on as a non-null value
            // and formatted like any other speed.
            ShutterMinValue = ConvertShutterSpeedDisplayValue(info.Exposure.Entity.ShutterSpeedList.FirstOrDefault());
            ShutterMaxValue = ConvertShutterSpeedDisplayValue(info.Exposure.Entity.ShutterSpeedList.LastOrDefault());
            ShutterDisplayValue = ConvertShutterSpeedDisplayValue(info.Exposure.Entity.ShutterSpeedValue);

            // Mode and value permissions come from separate dependency checks; the value
            // permission also covers angle and clear scan.
            CanShutterSpeedModeChange = InformationViewDependencyList.Instance.CheckDependency(
                                                info, ViewDependencyFunction.ShutterSpeedMode) == CanUseStatus.Enable;
            CanShutterValueChange = InformationViewDependencyList.Instance.CheckDependency(
                                                info, ViewDependencyFunction.ShutterSpeed) == CanUseStatus.Enable;
            // Any mode other than ClearScan and Angle uses the shutter speed list, including Auto,
            // Slow and Off.
            ShutterSpeedVisibility =
                info.Exposure.Entity.CurrentShutterSpeedMode != ShutterSpeedMode.ClearScan
                 && info.Exposure.Entity.CurrentShutterSpeedMode != ShutterSpeedMode.Angle;

            // Angle controls are shown only in Angle mode, but their values are still refreshed in
            // every mode.
            AngleVisibility = info.Exposure.Entity.CurrentShutterSpeedMode == ShutterSpeedMode.Angle;
            _angleValueList = info.Exposure.Entity.AngleList;
            AngleMinValueCount = 0;
            AngleMaxValueCount = info.Exposure.Entity.AngleList.Count() > 0 ?
                                    info.Exposure.Entity.AngleList.Count() - 1 : 0;
            // First-match index by exact double equality; an angle missing from the list gives 0.
            AngleValueCount = info.Exposure.Entity.AngleList.Contains(info.Exposure.Entity.AngleValue) ? info.Exposure.Entity.AngleList.Select((item, index) => new { Index = index, Item = item }).FirstOrDefault(item => item.Item == info.Exposure.Entity.AngleValue).Index : 0;
            AngleMinValue = ConvertAngleDisplayValue(info.Exposure.Entity.AngleList.FirstOrDefault());
            AngleMaxValue = ConvertAngleDisplayValue(info.Exposure.Entity.AngleList.LastOrDefault());
            AngleDisplayValue = ConvertAngleDisplayValue(info.Exposure.Entity.AngleValue);

            // ClearScan mode alone shows the clear scan slider.
            ClearScanVisibility =
                info.Exposure.Entity.CurrentShutterSpeedMode == ShutterSpeedMode.ClearScan;
            ClearScanValue = info.Exposure.Entity.ClearScanValue;
            ClearScanMinValue = info.Exposure.Entity.ClearScanMinValue;
            ClearScanMaxValue = info.Exposure.Entity.ClearScanMaxValue;
            ClearScanDisplayValue = ConvertClearScanDisplayValue(info.Exposure.Entity.ClearScanValue);
            ClearScanMinDisplayValue = ConvertClearScanDisplayValue(info.Exposure.Entity.ClearScanMinValue);
            ClearScanMaxDisplayValue = ConvertClearScanDisplayValue(info.Exposure.Entity.ClearScanMaxValue);

            // Enables the whole shutter group when either the mode selector or the value controls
            // are usable.
            CanShutterSpeedParametersChange = CanShutterSpeedModeChange || CanShutterValueChange;
        }

        /// <summary>
        /// Disables the shutter controls, deselects the mode and empties every value and text.
        /// </summary>
        private void ClearShutterSpeed()
        {
            CanShutterSpeedModeChange = false;
            CurrentShutterSpeedMode = null;
            // The existing collection is emptied in place rather than replaced, so the bound
            // selector sees the items removed.
            ShutterSpeedModeList.Clear();

            CanShutterValueChange = false;
            ShutterMaxValueCount = ShutterValueCount = ShutterMinValueCount = 0;
            ShutterMaxValue = ShutterDisplayValue = ShutterMinValue = string.Empty;

            AngleMaxValueCount = AngleValueCount = AngleMinValueCount = 0;
            AngleMaxValue = AngleDisplayValue = AngleMinValue = string.Empty;

            ClearScanMinValue = ClearScanMaxValue = ClearScanValue = 0;
            ClearScanMinDisplayValue = ClearScanMaxDisplayValue = ClearScanDisplayValue = string.Empty;

            CanShutterSpeedParametersChange = false;
        }

        /// <summary>
        /// Keeps only modes the camera reports, in _shutterSortList order: a camera list of [Off,
        /// Auto, Angle] becomes Auto, Angle, Off. Duplicates in the camera list do not create
        /// duplicate entries because iteration runs over the sort list.
        /// </summary>
        private void CreateShutterSpeedModeList(List<ShutterSpeedMode> update)
        {
            var list = new ObservableCollection<ObservableShutterSpeedList>();
            _shutterSortList.Where(m => update.Contains(m)).ToList().ForEach(m =>
            {
                list.Add(new ObservableShutterSpeedList() { Mode = m, DisplayString = ConvertShutterSpeedModeToStringResource(m) });
            });
            ShutterSpeedModeList = list;
        }

        /// <summary>
        /// Speed and SpeedAndSlow share the same label, and any mode not listed here is labelled
        /// with Resources.manual.
        /// </summary>
        private string ConvertShutterSpeedModeToStringResource(ShutterSpeedMode mode)
        {
            return mode switch
            {
                ShutterSpeedMode.Auto => Resources.autoSecond,
                ShutterSpeedMode.ClearScan => Resources.clearScan,
                ShutterSpeedMode.Slow => Resources.slow,
                ShutterSpeedMode.Speed => Resources.shutterSpeed,
                ShutterSpeedMode.SpeedAndSlow => Resources.shutterSpeed,
                ShutterSpeedMode.Angle => Resources.angle,
                ShutterSpeedMode.Off => Resources.shutterSpeedOff,
                _ => Resources.manual,
            };
        }

        /// <summary>
        /// Null gives an empty string; any other value n gives "1/n", e.g. 60 gives "1/60".
        /// </summary>
        private string ConvertShutterSpeedDisplayValue(int? input)
        {
            if (input is null)
            {
                return string.Empty;
            }
            return "1/" + input.Value.ToString();
        }

        /// <summary>
        /// Two decimals in the current culture: 180 gives "180.00", 172.8 gives "172.80".
        /// </summary>
        private string ConvertAngleDisplayValue(double? input)
        {
            if (input is null)
            {
                return string.Empty;
            }

            return input.Value.ToString("F2");
        }

        /// <summary>
        /// Same two-decimal format as angles; null gives an empty string.
        /// </summary>
        private string ConvertClearScanDisplayValue(double? input)
        {
            if (input is null)
            {
                return string.Empty;
            }

            return input.Value.ToString("F2");
        }
        #endregion
    }
}
