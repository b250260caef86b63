/*
 * Mirrors the white balance R, G and B gain settings of the single controlled camera in the
 * selected group from a Redux store into bindable slider properties, and sends slider edits back
 * to the store as actions. Two store subscriptions drive every refresh: one on ApplicationState,
 * for group and camera list changes, and one on InformationState, for the camera's own settings.
 * Each refresh either copies the camera's gain value, minimum and maximum into numeric and text
 * properties and enables the gain commands, or clears everything to zero and empty text and
 * disables them. Each gain has a "changing" command that only refreshes its label and a "changed"
 * command that truncates the slider value to an int and dispatches it.
 */
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// The R, G and B gains each have the same set of members: a slider value, integer bounds, text
    /// copies for labels, a tick step, an enable flag and two commands.
    /// </summary>
    public class CameraOperationWBColorMatrixViewModel : BindableBase
    {
        /// <summary>
        /// The state is read fresh through GetState on every call rather than cached, so each
        /// method sees the store as it is when it runs.
        /// </summary>
        readonly IStore<State> _store;

        public CameraOperationWBColorMatrixViewModel(IStore<State> store)
        {
            _store = store;

            // Anonymous types compare by member equality, so the callback runs only when
            // ApplicationState differs from the previous value under its own Equals.
            _store.DistinctUntilChanged(state => new { state.ApplicationState }).Subscribe(_ => { StateChanged(); });
            // The same filtering applies to InformationState, which holds the per-camera settings
            // that InfoStateChanged reads.
            _store.DistinctUntilChanged(state => new { state.InformationState }).Subscribe(_ => { InfoStateChanged(); });
        }

        /// <summary>
        /// Recomputed by UpdateCanWBColorMatrixControl on every refresh; the gain commands do not
        /// read it and are gated by their own per-gain flags instead.
        /// </summary>
        private bool _canWBColorMatrixControl;
        public bool CanWBColorMatrixControl
        {
            get => _canWBColorMatrixControl;
            set => SetProperty(ref _canWBColorMatrixControl, value);
        }

        /// <summary>
        /// Label text for the R slider, kept separate from the numeric value so it can follow a
        /// drag through the changing command without dispatching anything.
        /// </summary>
        private string _whiteBalanceRGainCurrentDisplayValue;
        public string WhiteBalanceRGainCurrentDisplayValue
        {
            get => _whiteBalanceRGainCurrentDisplayValue;
            set => SetProperty(ref _whiteBalanceRGainCurrentDisplayValue, value);
        }

        private string _whiteBalanceRGainMinDisplayValue;
        public string WhiteBalanceRGainMinDisplayValue
        {
            get => _whiteBalanceRGainMinDisplayValue;
            set => SetProperty(ref _whiteBalanceRGainMinDisplayValue, value);
        }

        private string _whiteBalanceRGainMaxDisplayValue;
        public string WhiteBalanceRGainMaxDisplayValue
        {
            get => _whiteBalanceRGainMaxDisplayValue;
            set => SetProperty(ref _whiteBalanceRGainMaxDisplayValue, value);
        }

        /// <summary>
        /// Slider position as a double; ChangedWhiteBalanceRGainValue truncates it to an int before
        /// dispatching.
        /// </summary>
        private double _whiteBalanceRGainCurrentValue;
        public double WhiteBalanceRGainCurrentValue
        {
            get => _whiteBalanceRGainCurrentValue;
            set => SetProperty(ref _whiteBalanceRGainCurrentValue, value);
        }

        /// <summary>
        /// Bounds are copied as ints from the camera's WBColorMatrix, and both are set to 0 when
        /// the view is cleared.
        /// </summary>
        private int _whiteBalanceRGainMinValue;
        public int WhiteBalanceRGainMinValue
        {
            get => _whiteBalanceRGainMinValue;
            set => SetProperty(ref _whiteBalanceRGainMinValue, value);
        }

        private int _whiteBalanceRGainMaxValue;
        public int WhiteBalanceRGainMaxValue
        {
            get => _whiteBalanceRGainMaxValue;
            set => SetProperty(ref _whiteBalanceRGainMaxValue, value);
        }

        /// <summary>
        /// Slider step, starting at 1 gain unit.
        /// </summary>
        private double _whiteBalanceRGainTicksValue = 1;
        public double WhiteBalanceRGainTicksValue
        {
            get => _whiteBalanceRGainTicksValue;
            set => SetProperty(ref _whiteBalanceRGainTicksValue, value);
        }

        /// <summary>
        /// Gates both R commands; each command calls ObservesProperty on it, so every change raises
        /// CanExecuteChanged and the bound control enables or disables itself.
        /// </summary>
        private bool _canWhiteBalanceRGainCurrentValueChange;
        public bool CanWhiteBalanceRGainCurrentValueChange
        {
            get => _canWhiteBalanceRGainCurrentValueChange;
            set => SetProperty(ref _canWhiteBalanceRGainCurrentValueChange, value);
        }

        private DelegateCommand _onWhiteBalanceRGainValueChanged;
        /// <summary>
        /// Created on the first get and cached in the field, so every binding shares one command
        /// instance.
        /// </summary>
        public DelegateCommand OnWhiteBalanceRGainValueChanged =>
            _onWhiteBalanceRGainValueChanged ?? (_onWhiteBalanceRGainValueChanged = new DelegateCommand(ChangedWhiteBalanceRGainValue,
                () => CanWhiteBalanceRGainCurrentValueChange).ObservesProperty(() => CanWhiteBalanceRGainCurrentValueChange));

        private DelegateCommand _onWhiteBalanceRGainValueChanging;
        /// <summary>
        /// Runs while the slider is still moving and only rewrites the label, so no action reaches
        /// the store until the changed command fires.
        /// </summary>
        public DelegateCommand OnWhiteBalanceRGainValueChanging =>
            _onWhiteBalanceRGainValueChanging ?? (_onWhiteBalanceRGainValueChanging = new DelegateCommand(UpdateWhiteBalanceRGainDisplayValue,
                () => CanWhiteBalanceRGainCurrentValueChange).ObservesProperty(() => CanWhiteBalanceRGainCurrentValueChange));

        /// <summary>
        /// ToString uses the current culture, so 12.0 shows as "12" and 12.5 as "12.5", or "12,5"
        /// under cultures that use a comma.
        /// </summary>
        private void UpdateWhiteBalanceRGainDisplayValue()
        {
            WhiteBalanceRGainCurrentDisplayValue = WhiteBalanceRGainCurrentValue.ToString();
        }

        /// <summary>
        /// The G gain members mirror the R set; the difference is in UpdateControlEnable, where G
        /// can be cleared and disabled while R and B stay active.
        /// </summary>
        private string _whiteBalanceGGainCurrentDisplayValue;
        public string WhiteBalanceGGainCurrentDisplayValue
        {
            get => _whiteBalanceGGainCurrentDisplayValue;
            set => SetProperty(ref _whiteBalanceGGainCurrentDisplayValue, value);
        }

        private string _whiteBalanceGGainMinDisplayValue;
        public string WhiteBalanceGGainMinDisplayValue
        {
            get => _whiteBalanceGGainMinDisplayValue;
            set => SetProperty(ref _whiteBalanceGGainMinDisplayValue, value);
        }

        private string _whiteBalanceGGainMaxDisplayValue;
        public string WhiteBalanceGGainMaxDisplayValue
        {
            get => _whiteBalanceGGainMaxDisplayValue;
            set => SetProperty(ref _whiteBalanceGGainMaxDisplayValue, value);
        }

        private double _whiteBalanceGGainCurrentValue;
        public double WhiteBalanceGGainCurrentValue
        {
            get => _whiteBalanceGGainCurrentValue;
            set => SetProperty(ref _whiteBalanceGGainCurrentValue, value);
        }

        private int _whiteBalanceGGainMinValue;
        public int WhiteBalanceGGainMinValue
        {
            get => _whiteBalanceGGainMinValue;
            set => SetProperty(ref _whiteBalanceGGainMinValue, value);
        }

        private int _whiteBalanceGGainMaxValue;
        public int WhiteBalanceGGainMaxValue
        {
            get => _whiteBalanceGGainMaxValue;
            set => SetProperty(ref _whiteBalanceGGainMaxValue, value);
        }

        private double _whiteBalanceGGainTicksValue = 1;
        public double WhiteBalanceGGainTicksValue
        {
            get => _whiteBalanceGGainTicksValue;
            set => SetProperty(ref _whiteBalanceGGainTicksValue, value);
        }

        /// <summary>
        /// Set to false whenever the camera reports CanUseGGain as false, even though the R and B
        /// controls stay enabled.
        /// </summary>
        private bool _canWhiteBalanceGGainCurrentValueChange;
        public bool CanWhiteBalanceGGainCurrentValueChange
        {
            get => _canWhiteBalanceGGainCurrentValueChange;
            set => SetProperty(ref _canWhiteBalanceGGainCurrentValueChange, value);
        }

        private DelegateCommand _onWhiteBalanceGGainValueChanged;
        /// <summary>
        /// Same pattern as the R changed command, gated by the G flag.
        /// </summary>
        public DelegateCommand OnWhiteBalanceGGainValueChanged =>
            _onWhiteBalanceGGainValueChanged ?? (_onWhiteBalanceGGainValueChanged = new DelegateCommand(ChangedWhiteBalanceGGainValue,
                () => CanWhiteBalanceGGainCurrentValueChange).ObservesProperty(() => CanWhiteBalanceGGainCurrentValueChange));

        private DelegateCommand _onWhiteBalanceGGainValueChanging;
        /// <summary>
        /// Same pattern as the R changing command, gated by the G flag.
        /// </summary>
        public DelegateCommand OnWhiteBalanceGGainValueChanging =>
            _onWhiteBalanceGGainValueChanging ?? (_onWhiteBalanceGGainValueChanging = new DelegateCommand(UpdateWhiteBalanceGGainDisplayValue,
                () => CanWhiteBalanceGGainCurrentValueChange).ObservesProperty(() => CanWhiteBalanceGGainCurrentValueChange));

        private void UpdateWhiteBalanceGGainDisplayValue()
        {
            WhiteBalanceGGainCurrentDisplayValue = WhiteBalanceGGainCurrentValue.ToString();
        }

        /// <summary>
        /// The B gain members mirror the R set and are always enabled or cleared together with R.
        /// </summary>
        private string _whiteBalanceBGainCurrentDisplayValue;
        public string WhiteBalanceBGainCurrentDisplayValue
        {
            get => _whiteBalanceBGainCurrentDisplayValue;
            set => SetProperty(ref _whiteBalanceBGainCurrentDisplayValue, value);
        }

        private string _whiteBalanceBGainMinDisplayValue;
        public string WhiteBalanceBGainMinDisplayValue
        {
            get => _whiteBalanceBGainMinDisplayValue;
            set => SetProperty(ref _whiteBalanceBGainMinDisplayValue, value);
        }

        private string _whiteBalanceBGainMaxDisplayValue;
        public string WhiteBalanceBGainMaxDisplayValue
        {
            get => _whiteBalanceBGainMaxDisplayValue;
            set => SetProperty(ref _whiteBalanceBGainMaxDisplayValue, value);
        }

        private double _whiteBalanceBGainCurrentValue;
        public double WhiteBalanceBGainCurrentValue
        {
            get => _whiteBalanceBGainCurrentValue;
            set => SetProperty(ref _whiteBalanceBGainCurrentValue, value);
        }

        private int _whiteBalanceBGainMinValue;
        public int WhiteBalanceBGainMinValue
        {
            get => _whiteBalanceBGainMinValue;
            set => SetProperty(ref _whiteBalanceBGainMinValue, value);
        }

        private int _whiteBalanceBGainMaxValue;
        public int WhiteBalanceBGainMaxValue
        {
            get => _whiteBalanceBGainMaxValue;
            set => SetProperty(ref _whiteBalanceBGainMaxValue, value);
        }

        private double _whiteBalanceBGainTicksValue = 1;
        public double WhiteBalanceBGainTicksValue
        {
            get => _whiteBalanceBGainTicksValue;
            set => SetProperty(ref _whiteBalanceBGainTicksValue, value);
        }

        /// <summary>
        /// Set to true alongside the R flag in UpdateControlEnable, and cleared with it in
        /// ClearWBColorMatrix.
        /// </summary>
        private bool _canWhiteBalanceBGainCurrentValueChange;
        public bool CanWhiteBalanceBGainCurrentValueChange
        {
            get => _canWhiteBalanceBGainCurrentValueChange;
            set => SetProperty(ref _canWhiteBalanceBGainCurrentValueChange, value);
        }

        private DelegateCommand _onWhiteBalanceBGainValueChanged;
        public DelegateCommand OnWhiteBalanceBGainValueChanged =>
            _onWhiteBalanceBGainValueChanged ?? (_onWhiteBalanceBGainValueChanged = new DelegateCommand(ChangedWhiteBalanceBGainValue,
                () => CanWhiteBalanceBGainCurrentValueChange).ObservesProperty(() => CanWhiteBalanceBGainCurrentValueChange));

        private DelegateCommand _onWhiteBalanceBGainValueChanging;
        public DelegateCommand OnWhiteBalanceBGainValueChanging =>
            _onWhiteBalanceBGainValueChanging ?? (_onWhiteBalanceBGainValueChanging = new DelegateCommand(UpdateWhiteBalanceBGainDisplayValue,
                () => CanWhiteBalanceBGainCurrentValueChange).ObservesProperty(() => CanWhiteBalanceBGainCurrentValueChange));

        private void UpdateWhiteBalanceBGainDisplayValue()
        {
            WhiteBalanceBGainCurrentDisplayValue = WhiteBalanceBGainCurrentValue.ToString();
        }

        /// <summary>
        /// Called for every distinct ApplicationState; it recomputes the capability flag and then
        /// refreshes or clears the sliders.
        /// </summary>
        private void StateChanged()
        {
            // The subscription fires on any change to ApplicationState, but only group list changes
            // affect which camera is targeted, and camera list changes whether it answers, so other
            // changes are ignored here.
            if (_store.GetState().ApplicationState.GroupList.IsChanged || _store.GetState().ApplicationState.CameraList.IsChanged)
            {
                CanWBColorMatrixControl = UpdateCanWBColorMatrixControl();

                UpdateControlEnable();
            }
        }

        /// <summary>
        /// Always recomputes the capability flag, but refreshes the sliders only when the one
        /// controlled camera's information entry reports a relevant change.
        /// </summary>
        private void InfoStateChanged()
        {
            CanWBColorMatrixControl = UpdateCanWBColorMatrixControl();

            // SingleOrDefault gives null when no group is selected; the ?. on the next line then
            // gives a null count, which is not equal to 1, so nothing is refreshed.
            var selectGroup = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
            // With cameras A (DoesControl true) and B (false), the count is 1 and the refresh
            // proceeds; with two controlling cameras the count is 2 and it is skipped.
            if (selectGroup?.GroupCameraList.Count(c => c.DoesControl) == 1)
            {
                // Because the count is exactly 1, SingleOrDefault here finds that camera and
                // cannot throw.
                string? macAddress = selectGroup?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
                var cameraInformationTable = _store.GetState().InformationState.CameraInformationTable;

                // A camera with no entry in the table yet is skipped, and the sliders keep
                // whatever they last showed.
                if (macAddress is not null && cameraInformationTable.TryGetValue(macAddress, out var info))
                {
                    // WBColorMatrix supplies the values, and Exposure and InfraredMode feed the
                    // visibility test in UpdateControlEnable; a change to any of these four
                    // entries triggers a refresh, and changes to other entries do not.
                    if (info.WBColorMatrix.IsChanged ||
                        info.InfraredMode.IsChanged ||
                        info.Exposure.IsChanged ||
                        info.CustomPicture.IsChanged)
                    {
                        UpdateControlEnable();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when exactly one camera in the selected group has DoesControl set,
        /// that camera has an information entry, and the dependency check reports Enable for the
        /// white balance colour function.
        /// </summary>
        private bool UpdateCanWBColorMatrixControl()
        {
            var state = _store.GetState();
            // Single needs exactly one selected group and throws InvalidOperationException when
            // there is none or more than one.
            if (state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() == 1)
            {
                // With the count already known to be 1, this walk returns that camera's MAC
                // address.
                string? macAddress = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
                var cameraInformationTable = _store.GetState().InformationState.CameraInformationTable;

                // The && chain short-circuits, so a missing table entry returns false without
                // calling the dependency check.
                return macAddress is not null &&
                    cameraInformationTable.TryGetValue(macAddress, out var info) &&
                    InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.WhiteBalanceColor) == CanUseStatus.Enable;
            }
            return false;
        }

        /// <summary>
        /// Fills the sliders only when there is one controlled camera, it has an information entry,
        /// it is Connectable, and it passes the visibility test; every other path ends in
        /// ClearWBColorMatrix.
        /// </summary>
        void UpdateControlEnable()
        {
            var state = _store.GetState();
            // Has the same precondition as UpdateCanWBColorMatrixControl: exactly one group must
            // be selected, or Single throws.
            if (state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() == 1)
            {
                string macAddress = state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Single(c => c.DoesControl).MacAddress;
                // Null when the MAC is not in CameraList; null never equals Connectable, so such a
                // camera takes the clear branch.
                CameraState? connectionState = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == macAddress)?.State;

                if (macAddress is not null && state.InformationState.CameraInformationTable.TryGetValue(macAddress, out var info))
                {
                    if (connectionState == CameraState.Connectable)
                    {
                        // True unless the current shooting mode is Portrait, Sports, Lowlight or
                        // Spotlight.
                        bool isNotPortraitSportsLowlightSpotlight =
                            info.Exposure.Entity.CurrentShootingMode != Exposure.ShootingMode.Portrait &&
                            info.Exposure.Entity.CurrentShootingMode != Exposure.ShootingMode.Sports &&
                            info.Exposure.Entity.CurrentShootingMode != Exposure.ShootingMode.Lowlight &&
                            info.Exposure.Entity.CurrentShootingMode != Exposure.ShootingMode.Spotlight;
                        // For example, a dependency result other than Enable in Portrait mode
                        // gives false and clears the sliders, while the same result in another
                        // mode with InfraredMode not Auto gives true and fills them.
                        bool isVisible = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.WhiteBalanceColor) == CanUseStatus.Enable ||
                            (isNotPortraitSportsLowlightSpotlight && info.InfraredMode.Entity != InfraredState.Auto);
                        if (isVisible)
                        {
                            // The values below are read from this one entity, so the R, G and B
                            // gains all come from the same snapshot.
                            WBColorMatrix wb = info.WBColorMatrix.Entity;

                            // The numeric value and its label are both set from the camera value
                            // so the slider and its text agree after a refresh.
                            WhiteBalanceRGainCurrentValue = wb.WhiteBalanceRGain.Value;
                            WhiteBalanceRGainMinValue = wb.WhiteBalanceRGain.Min;
                            WhiteBalanceRGainMaxValue = wb.WhiteBalanceRGain.Max;
                            WhiteBalanceRGainCurrentDisplayValue = wb.WhiteBalanceRGain.Value.ToString();
                            WhiteBalanceRGainMinDisplayValue = wb.WhiteBalanceRGain.Min.ToString();
                            WhiteBalanceRGainMaxDisplayValue = wb.WhiteBalanceRGain.Max.ToString();

                            WhiteBalanceBGainCurrentValue = wb.WhiteBalanceBGain.Value;
                            WhiteBalanceBGainMinValue = wb.WhiteBalanceBGain.Min;
                            WhiteBalanceBGainMaxValue = wb.WhiteBalanceBGain.Max;
                            WhiteBalanceBGainCurrentDisplayValue = wb.WhiteBalanceBGain.Value.ToString();
                            WhiteBalanceBGainMinDisplayValue = wb.WhiteBalanceBGain.Min.ToString();
                            WhiteBalanceBGainMaxDisplayValue = wb.WhiteBalanceBGain.Max.ToString();

                            // R and B are enabled whenever the view is visible; G depends on the
                            // camera's CanUseGGain.
                            CanWhiteBalanceRGainCurrentValueChange = true;
                            CanWhiteBalanceBGainCurrentValueChange = true;

                            if (info.WBColorMatrix.Entity.CanUseGGain)
                            {
                                WhiteBalanceGGainCurrentValue = wb.WhiteBalanceGGain.Value;
                                WhiteBalanceGGainMinValue = wb.WhiteBalanceGGain.Min;
                                WhiteBalanceGGainMaxValue = wb.WhiteBalanceGGain.Max;
                                WhiteBalanceGGainCurrentDisplayValue = wb.WhiteBalanceGGain.Value.ToString();
                                WhiteBalanceGGainMinDisplayValue = wb.WhiteBalanceGGain.Min.ToString();
                                WhiteBalanceGGainMaxDisplayValue = wb.WhiteBalanceGGain.Max.ToString();
                                CanWhiteBalanceGGainCurrentValueChange = true;
                            }
                            else
                            {
                                // Without G gain support, the G slider is zeroed and its labels
                                // blanked, and the false flag disables both G commands through
                                // ObservesProperty.
                                WhiteBalanceGGainCurrentValue = 0;
                                WhiteBalanceGGainMinValue = 0;
                                WhiteBalanceGGainMaxValue = 0;
                                WhiteBalanceGGainCurrentDisplayValue = string.Empty;
                                WhiteBalanceGGainMinDisplayValue = string.Empty;
                                WhiteBalanceGGainMaxDisplayValue = string.Empty;
                                CanWhiteBalanceGGainCurrentValueChange = false;
                            }
                        }
                        else
                        {
                            ClearWBColorMatrix();
                        }
                    }
                    else
                    {
                        ClearWBColorMatrix();
                    }
                }
                else
                {
                    ClearWBColorMatrix();
                }
            }
            else
            {
                ClearWBColorMatrix();
            }
        }

        /// <summary>
        /// Resets all three gains to 0 with empty labels and disables all six commands; every path
        /// in UpdateControlEnable that does not fill the sliders ends here.
        /// </summary>
        void ClearWBColorMatrix()
        {
            // The chained assignment runs right to left, so the max is set first and then the min,
            // and each raises PropertyChanged only when its value actually changes.
            WhiteBalanceRGainMinValue = WhiteBalanceRGainMaxValue = 0;
            WhiteBalanceRGainCurrentValue = 0;
            WhiteBalanceRGainMinDisplayValue = WhiteBalanceRGainMaxDisplayValue = WhiteBalanceRGainCurrentDisplayValue = string.Empty;

            WhiteBalanceGGainMinValue = WhiteBalanceGGainMaxValue = 0;
            WhiteBalanceGGainCurrentValue = 0;
            WhiteBalanceGGainMinDisplayValue = WhiteBalanceGGainMaxDisplayValue = WhiteBalanceGGainCurrentDisplayValue = string.Empty;

            WhiteBalanceBGainMinValue = WhiteBalanceBGainMaxValue = 0;
            WhiteBalanceBGainCurrentValue = 0;
            WhiteBalanceBGainMinDisplayValue = WhiteBalanceBGainMaxDisplayValue = WhiteBalanceBGainCurrentDisplayValue = string.Empty;

            // Turning these flags off raises CanExecuteChanged through ObservesProperty, which
            // disables the commands' bound controls.
            CanWhiteBalanceRGainCurrentValueChange = false;
            CanWhiteBalanceGGainCurrentValueChange = false;
            CanWhiteBalanceBGainCurrentValueChange = false;
        }

        /// <summary>
        /// The cast truncates toward zero, so a slider at 12.7 sends 12 and one at -3.9 sends -3.
        /// </summary>
        private void ChangedWhiteBalanceRGainValue()
        {
            ChangeWhiteBalanceRGainValues((int)WhiteBalanceRGainCurrentValue);
        }

        /// <summary>
        /// Same truncation as the R gain, applied to the G slider value.
        /// </summary>
        private void ChangedWhiteBalanceGGainValue()
        {
            ChangeWhiteBalanceGGainValues((int)WhiteBalanceGGainCurrentValue);
        }

        /// <summary>
        /// Same truncation as the R gain, applied to the B slider value.
        /// </summary>
        private void ChangedWhiteBalanceBGainValue()
        {
            ChangeWhiteBalanceBGainValues((int)WhiteBalanceBGainCurrentValue);
        }

        /// <summary>
        /// Sends the integer gain to the store as an action; if the dispatch produces a new
        /// InformationState, the constructor's subscription calls InfoStateChanged, which can
        /// refresh the sliders from the stored values.
        /// </summary>
        void ChangeWhiteBalanceRGainValues(int rgain)
        {
            _store.Dispatch(new WBColorMatrixWhiteBalanceRGainChangedAction { WhiteBalanceRGainValue = rgain });
        }

        /// <summary>
        /// Same dispatch pattern as the R gain, carrying the G value.
        /// </summary>
        void ChangeWhiteBalanceGGainValues(int ggain)
        {
            _store.Dispatch(new WBColorMatrixWhiteBalanceGGainChangedAction { WhiteBalanceGGainValue = ggain });
        }

        /// <summary>
        /// Same dispatch pattern as the R gain, carrying the B value.
        /// </summary>
        void ChangeWhiteBalanceBGainValues(int bgain)
        {
            _store.Dispatch(new WBColorMatrixWhiteBalanceBGainChangedAction { WhiteBalanceBGainValue = bgain });
        }
    }
}
