/*
 * Mirrors one camera's image-detail settings (sharpness, black, black gamma and knee) from a Redux
 * store into bindable slider and toggle properties, and turns user edits back into store actions.
 * Two subscriptions set up in the constructor drive it: changes to the application state (group
 * selection) and to the information state (per-camera readings) both lead to UpdateControlEnable.
 * When the selected group has exactly one controlled camera, UpdateControlEnable looks up that
 * camera's information and passes it to one Update method per settings section; when the count is
 * not one, every section is cleared. Each slider has a Changing command that only rewrites its
 * display text and a Changed command that dispatches the truncated value, while the two knee
 * toggles dispatch On/Off actions. Every command is gated by a Can flag that the Update and Clear
 * methods set, and ObservesProperty re-evaluates that gate whenever the flag changes.
 */
using MultiCameraController.Models.States;
using System;
using System.Linq;
using System.Reactive.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using MultiCameraController.Dependency;
using static MultiCameraController.Models.States.ImageDetail;
using MultiCameraController.Actions;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// BindableBase provides SetProperty, which raises PropertyChanged only when the new value
    /// differs from the stored one, so repeated refreshes with the same camera data cause no UI
    /// churn.
    /// </summary>
    public class CameraOperationImageDetailViewModel : BindableBase
    {
        /// <summary>
        /// Subscribes to two independent slices of the store; nothing here runs a refresh directly,
        /// so until the store emits, all properties keep their field defaults (zeros, null strings,
        /// flags false, ticks 1).
        /// </summary>
        public CameraOperationImageDetailViewModel(IStore<State> store)
        {
            _store = store;
            // The anonymous wrapper compares its single member with that member's Equals, so the
            // handler runs only when ApplicationState is not equal to the previous emission's
            // ApplicationState.
            _store.DistinctUntilChanged(state =>
            {
                return new
                {
                    state.ApplicationState
                };
            }).Subscribe(_ =>
            {
                // Runs for every distinct ApplicationState, but StateChanged itself acts only when
                // the group list reports IsChanged.
                StateChanged();
            });
            // A separate filter on InformationState means camera readings can refresh the panel
            // without any change to group selection, and vice versa.
            _store.DistinctUntilChanged(state =>
            {
                return new
                {
                    state.InformationState
                };
            }).Subscribe(_ =>
            {
                // Camera-information updates are routed to InfoStateChanged, which recomputes the
                // panel gate and refreshes controls only when one of the relevant information
                // slices changed.
                InfoStateChanged();
            });
        }

        #region field

        /// <summary>
        /// The single source of truth: every refresh re-reads GetState() and every edit goes out
        /// through Dispatch, so the view model keeps no copy of camera data beyond its bound
        /// properties.
        /// </summary>
        private readonly IStore<State> _store;

        #region ImageDetailControl
        /// <summary>
        /// Backs CanImageDetailControl; both store handlers recompute it through
        /// UpdateCanImageDetailControl.
        /// </summary>
        private bool _canImageDetailControl;
        #endregion ImageDetailControl

        #region SharpnessLevel
        /// <summary>
        /// Sharpness level slider state: three display strings, the current value as double because
        /// the slider binds to it, integer bounds, a tick step, the editable flag and two lazily
        /// created commands. Every other slider section below repeats this layout.
        /// </summary>
        private string _sharpnessLevelCurrentDisplayValue;
        private string _sharpnessLevelMinDisplayValue;
        private string _sharpnessLevelMaxDisplayValue;
        private double _sharpnessLevelCurrentValue;
        private int _sharpnessLevelMinValue;
        private int _sharpnessLevelMaxValue;
        /// <summary>
        /// Slider step; nothing in this class reassigns any of the Ticks fields, so each stays at
        /// 1.
        /// </summary>
        private double _sharpnessLevelTicksValue = 1;
        private bool _canSharpnessLevelCurrentValueChange;
        private DelegateCommand _onSharpnessLevelValueChanged;
        private DelegateCommand _onSharpnessLevelValueChanging;
        #endregion SharpnessLevel

        #region SharpnessLimit
        /// <summary>
        /// Sharpness limit slider state, laid out like the sharpness level fields and filled by the
        /// same UpdateSharpness call.
        /// </summary>
        private string _sharpnessLimitCurrentDisplayValue;
        private string _sharpnessLimitMinDisplayValue;
        private string _sharpnessLimitMaxDisplayValue;
        private double _sharpnessLimitCurrentValue;
        private int _sharpnessLimitMinValue;
        private int _sharpnessLimitMaxValue;
        private double _sharpnessLimitTicksValue = 1;
        private bool _canSharpnessLimitCurrentValueChange;
        private DelegateCommand _onSharpnessLimitValueChanged;
        private DelegateCommand _onSharpnessLimitValueChanging;
        #endregion SharpnessLimit

        #region BlackMasterPedestal
        /// <summary>
        /// Black master pedestal slider state; filled or cleared by UpdateBlack together with the
        /// red and blue fields below.
        /// </summary>
        private string _blackMasterPedestalCurrentDisplayValue;
        private string _blackMasterPedestalMinDisplayValue;
        private string _blackMasterPedestalMaxDisplayValue;
        private double _blackMasterPedestalCurrentValue;
        private int _blackMasterPedestalMinValue;
        private int _blackMasterPedestalMaxValue;
        private double _blackMasterPedestalTicksValue = 1;
        private bool _canBlackMasterPedestalCurrentValueChange;
        private DelegateCommand _onBlackMasterPedestalValueChanged;
        private DelegateCommand _onBlackMasterPedestalValueChanging; 
        #endregion BlackMasterPedestal

        #region BlackMasterBlackRed
        /// <summary>
        /// Black master red slider state, part of the black section.
        /// </summary>
        private string _blackMasterBlackRedCurrentDisplayValue;
        private string _blackMasterBlackRedMinDisplayValue;
        private string _blackMasterBlackRedMaxDisplayValue;
        private double _blackMasterBlackRedCurrentValue;
        private int _blackMasterBlackRedMinValue;
        private int _blackMasterBlackRedMaxValue;
        private double _blackMasterBlackRedTicksValue = 1;
        private bool _canBlackMasterBlackRedCurrentValueChange;
        private DelegateCommand _onBlackMasterBlackRedValueChanged;
        private DelegateCommand _onBlackMasterBlackRedValueChanging;
        #endregion BlackMasterBlackRed

        #region BlackMasterBlackBlue
        /// <summary>
        /// Black master blue slider state, part of the black section.
        /// </summary>
        private string _blackMasterBlackBlueCurrentDisplayValue;
        private string _blackMasterBlackBlueMinDisplayValue;
        private string _blackMasterBlackBlueMaxDisplayValue;
        private double _blackMasterBlackBlueCurrentValue;
        private int _blackMasterBlackBlueMinValue;
        private int _blackMasterBlackBlueMaxValue;
        private double _blackMasterBlackBlueTicksValue = 1;
        private bool _canBlackMasterBlackBlueCurrentValueChange;
        private DelegateCommand _onBlackMasterBlackBlueValueChanged;
        private DelegateCommand _onBlackMasterBlackBlueValueChanging;
        #endregion BlackMasterBlackBlue

        #region BlackGammaLebel
        /// <summary>
        /// Black gamma level slider state; filled or cleared by UpdateBlackGamma together with
        /// range and point.
        /// </summary>
        private string _blackGammaLebelCurrentDisplayValue;
        private string _blackGammaLebelMinDisplayValue;
        private string _blackGammaLebelMaxDisplayValue;
        private double _blackGammaLebelCurrentValue;
        private int _blackGammaLebelMinValue;
        private int _blackGammaLebelMaxValue;
        private double _blackGammaLebelTicksValue = 1;
        private bool _canBlackGammaLebelCurrentValueChange;
        private DelegateCommand _onBlackGammaLebelValueChanged;
        private DelegateCommand _onBlackGammaLebelValueChanging;
        #endregion BlackGammaLebel

        #region BlackGammaRange
        /// <summary>
        /// Black gamma range slider state, part of the black gamma section.
        /// </summary>
        private string _blackGammaRangeCurrentDisplayValue;
        private string _blackGammaRangeMinDisplayValue;
        private string _blackGammaRangeMaxDisplayValue;
        private double _blackGammaRangeCurrentValue;
        private int _blackGammaRangeMinValue;
        private int _blackGammaRangeMaxValue;
        private double _blackGammaRangeTicksValue = 1;
        private bool _canBlackGammaRangeCurrentValueChange;
        private DelegateCommand _onBlackGammaRangeValueChanged;
        private DelegateCommand _onBlackGammaRangeValueChanging;
        #endregion BlackGammaRange

        #region BlackGammaPoint
        /// <summary>
        /// Black gamma point slider state, part of the black gamma section.
        /// </summary>
        private string _blackGammaPointCurrentDisplayValue;
        private string _blackGammaPointMinDisplayValue;
        private string _blackGammaPointMaxDisplayValue;
        private double _blackGammaPointCurrentValue;
        private int _blackGammaPointMinValue;
        private int _blackGammaPointMaxValue;
        private double _blackGammaPointTicksValue = 1;
        private bool _canBlackGammaPointCurrentValueChange;
        private DelegateCommand _onBlackGammaPointValueChanged;
        private DelegateCommand _onBlackGammaPointValueChanging;
        #endregion BlackGammaPoint

        #region KneeSlope
        /// <summary>
        /// Knee slope slider state; UpdateKnee can clear it on its own when knee automatic is on or
        /// knee is off.
        /// </summary>
        private string _kneeSlopeCurrentDisplayValue;
        private string _kneeSlopeMinDisplayValue;
        private string _kneeSlopeMaxDisplayValue;
        private double _kneeSlopeCurrentValue;
        private int _kneeSlopeMinValue;
        private int _kneeSlopeMaxValue;
        private double _kneeSlopeTicksValue = 1;
        private bool _canKneeSlopeCurrentValueChange;
        private DelegateCommand _onKneeSlopeValueChanged;
        private DelegateCommand _onKneeSlopeValueChanging;
        #endregion KneeSlope

        #region KneePoint
        /// <summary>
        /// Knee point slider state; cleared under the same conditions as knee slope.
        /// </summary>
        private string _kneePointCurrentDisplayValue;
        private string _kneePointMinDisplayValue;
        private string _kneePointMaxDisplayValue;
        private double _kneePointCurrentValue;
        private int _kneePointMinValue;
        private int _kneePointMaxValue;
        private double _kneePointTicksValue = 1;
        private bool _canKneePointCurrentValueChange;
        private DelegateCommand _onKneePointValueChanged;
        private DelegateCommand _onKneePointValueChanging;
        #endregion KneePoint

        #region KneeSaturation
        /// <summary>
        /// Knee saturation slider state; cleared by UpdateKnee when knee is off but kept when knee
        /// automatic is on.
        /// </summary>
        private string _kneeSaturationCurrentDisplayValue;
        private string _kneeSaturationMinDisplayValue;
        private string _kneeSaturationMaxDisplayValue;
        private double _kneeSaturationCurrentValue;
        private int _kneeSaturationMinValue;
        private int _kneeSaturationMaxValue;
        private double _kneeSaturationTicksValue = 1;
        private bool _canKneeSaturationCurrentValueChange;
        private DelegateCommand _onKneeSaturationValueChanged;
        private DelegateCommand _onKneeSaturationValueChanging;
        #endregion KneeSaturation

        #region KneeActive
        /// <summary>
        /// Knee on/off toggle: whether it can be used, whether it is checked, and a command taking
        /// the control's nullable checked value.
        /// </summary>
        private bool _canKneeActiveChange;
        private bool _isKneeActiveSelected;
        private DelegateCommand<bool?> _onKneeActiveChanged;
        #endregion KneeActive

        #region KneeAutomatic
        /// <summary>
        /// Knee automatic toggle, structured like the knee active toggle; it can only become usable
        /// while knee active is checked.
        /// </summary>
        private bool _canKneeAutomaticChange;
        private bool _isKneeAutomaticSelected;
        private DelegateCommand<bool?> _onKneeAutomaticChanged;
        #endregion KneeAutomatic

        #endregion field

        #region プロパティ

        #region ImageDetailControl
        /// <summary>
        /// Panel-wide gate recomputed from the selected camera's ImageDetail dependency; the
        /// per-slider Can flags are set separately and do not read this value.
        /// </summary>
        public bool CanImageDetailControl
        {
            get => _canImageDetailControl;
            set
            {
                SetProperty(ref _canImageDetailControl, value);
            }
        }
        #endregion ImageDetailControl

        #region SharpnessLevel
        /// <summary>
        /// Set from the camera value by UpdateSharpness, from the live slider value by
        /// UpdateSharpnessLevelDisplayValue during a drag, and to an empty string by
        /// ClearImageDetailSharpness.
        /// </summary>
        public string SharpnessLevelCurrentDisplayValue
        {
            get => _sharpnessLevelCurrentDisplayValue;
            set
            {
                SetProperty(ref _sharpnessLevelCurrentDisplayValue, value);
            }
        }

        /// <summary>
        /// Text shown for the lower bound; empty while the section is cleared.
        /// </summary>
        public string SharpnessLevelMinDisplayValue
        {
            get => _sharpnessLevelMinDisplayValue;
            set
            {
                SetProperty(ref _sharpnessLevelMinDisplayValue, value);
            }
        }

        /// <summary>
        /// Text shown for the upper bound; empty while the section is cleared.
        /// </summary>
        public string SharpnessLevelMaxDisplayValue
        {
            get => _sharpnessLevelMaxDisplayValue;
            set
            {
                SetProperty(ref _sharpnessLevelMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// The slider's bound value; ChangedSharpnessLevelValue reads it and truncates it to int
        /// before dispatching.
        /// </summary>
        public double SharpnessLevelCurrentValue
        {
            get => _sharpnessLevelCurrentValue;
            set
            {
                SetProperty(ref _sharpnessLevelCurrentValue, value);
            }
        }

        /// <summary>
        /// Integer bounds taken from the camera's SharpnessLevel range; both are 0 while cleared,
        /// which collapses the slider to a single point.
        /// </summary>
        public int SharpnessLevelMinValue
        {
            get => _sharpnessLevelMinValue;
            set
            {
                SetProperty(ref _sharpnessLevelMinValue, value);
            }
        }

        public int SharpnessLevelMaxValue
        {
            get => _sharpnessLevelMaxValue;
            set
            {
                SetProperty(ref _sharpnessLevelMaxValue, value);
            }
        }

        /// <summary>
        /// Exposed for binding only; its value is the constant default of its backing field.
        /// </summary>
        public double SharpnessLevelTicksValue
        {
            get => _sharpnessLevelTicksValue;
            set
            {
                SetProperty(ref _sharpnessLevelTicksValue, value);
            }
        }
        #endregion SharpnessLevel

        #region SharpnessLimit
        /// <summary>
        /// Display text for sharpness limit, with the same three sources as the sharpness level
        /// text.
        /// </summary>
        public string SharpnessLimitCurrentDisplayValue
        {
            get => _sharpnessLimitCurrentDisplayValue;
            set
            {
                SetProperty(ref _sharpnessLimitCurrentDisplayValue, value);
            }
        }

        public string SharpnessLimitMinDisplayValue
        {
            get => _sharpnessLimitMinDisplayValue;
            set
            {
                SetProperty(ref _sharpnessLimitMinDisplayValue, value);
            }
        }

        public string SharpnessLimitMaxDisplayValue
        {
            get => _sharpnessLimitMaxDisplayValue;
            set
            {
                SetProperty(ref _sharpnessLimitMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedSharpnessLimitValue and dispatched, truncated, as an
        /// ImageDetailSharpnessLimitChangedAction.
        /// </summary>
        public double SharpnessLimitCurrentValue
        {
            get => _sharpnessLimitCurrentValue;
            set
            {
                SetProperty(ref _sharpnessLimitCurrentValue, value);
            }
        }

        /// <summary>
        /// Lower bound from the camera's SharpnessLimit range, 0 when cleared.
        /// </summary>
        public int SharpnessLimitMinValue
        {
            get => _sharpnessLimitMinValue;
            set
            {
                SetProperty(ref _sharpnessLimitMinValue, value);
            }
        }

        public int SharpnessLimitMaxValue
        {
            get => _sharpnessLimitMaxValue;
            set
            {
                SetProperty(ref _sharpnessLimitMaxValue, value);
            }
        }

        public double SharpnessLimitTicksValue
        {
            get => _sharpnessLimitTicksValue;
            set
            {
                SetProperty(ref _sharpnessLimitTicksValue, value);
            }
        }
        #endregion SharpnessLimit

        #region BlackMasterPedestal
        /// <summary>
        /// Display text for the pedestal value; empty when the black section is cleared or its
        /// dependency is not Enable.
        /// </summary>
        public string BlackMasterPedestalCurrentDisplayValue
        {
            get => _blackMasterPedestalCurrentDisplayValue;
            set
            {
                SetProperty(ref _blackMasterPedestalCurrentDisplayValue, value);
            }
        }

        public string BlackMasterPedestalMinDisplayValue
        {
            get => _blackMasterPedestalMinDisplayValue;
            set
            {
                SetProperty(ref _blackMasterPedestalMinDisplayValue, value);
            }
        }

        public string BlackMasterPedestalMaxDisplayValue
        {
            get => _blackMasterPedestalMaxDisplayValue;
            set
            {
                SetProperty(ref _blackMasterPedestalMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedBlackMasterPedestalValue and dispatched, truncated, as an
        /// ImageDetailBlackMasterPedestalChangedAction.
        /// </summary>
        public double BlackMasterPedestalCurrentValue
        {
            get => _blackMasterPedestalCurrentValue;
            set
            {
                SetProperty(ref _blackMasterPedestalCurrentValue, value);
            }
        }

        /// <summary>
        /// Lower bound from the camera's BlackMasterPedestal range, 0 when cleared.
        /// </summary>
        public int BlackMasterPedestalMinValue
        {
            get => _blackMasterPedestalMinValue;
            set
            {
                SetProperty(ref _blackMasterPedestalMinValue, value);
            }
        }

        public int BlackMasterPedestalMaxValue
        {
            get => _blackMasterPedestalMaxValue;
            set
            {
                SetProperty(ref _blackMasterPedestalMaxValue, value);
            }
        }

        public double BlackMasterPedestalTicksValue
        {
            get => _blackMasterPedestalTicksValue;
            set
            {
                SetProperty(ref _blackMasterPedestalTicksValue, value);
            }
        }
        #endregion BlackMasterPedestal

        #region BlackMasterBlackRed
        public string BlackMasterBlackRedCurrentDisplayValue
        {
            get => _blackMasterBlackRedCurrentDisplayValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedCurrentDisplayValue, value);
            }
        }

        public string BlackMasterBlackRedMinDisplayValue
        {
            get => _blackMasterBlackRedMinDisplayValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedMinDisplayValue, value);
            }
        }

        public string BlackMasterBlackRedMaxDisplayValue
        {
            get => _blackMasterBlackRedMaxDisplayValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedBlackMasterBlackRedValue; the cast to int drops any fractional part left
        /// by the slider.
        /// </summary>
        public double BlackMasterBlackRedCurrentValue
        {
            get => _blackMasterBlackRedCurrentValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedCurrentValue, value);
            }
        }

        public int BlackMasterBlackRedMinValue
        {
            get => _blackMasterBlackRedMinValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedMinValue, value);
            }
        }

        public int BlackMasterBlackRedMaxValue
        {
            get => _blackMasterBlackRedMaxValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedMaxValue, value);
            }
        }

        public double BlackMasterBlackRedTicksValue
        {
            get => _blackMasterBlackRedTicksValue;
            set
            {
                SetProperty(ref _blackMasterBlackRedTicksValue, value);
            }
        }
        #endregion BlackMasterBlackRed

        #region BlackMasterBlackBlue
        public string BlackMasterBlackBlueCurrentDisplayValue
        {
            get => _blackMasterBlackBlueCurrentDisplayValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueCurrentDisplayValue, value);
            }
        }

        public string BlackMasterBlackBlueMinDisplayValue
        {
            get => _blackMasterBlackBlueMinDisplayValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueMinDisplayValue, value);
            }
        }

        public string BlackMasterBlackBlueMaxDisplayValue
        {
            get => _blackMasterBlackBlueMaxDisplayValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedBlackMasterBlackBlueValue; the cast to int drops any fractional part left
        /// by the slider.
        /// </summary>
        public double BlackMasterBlackBlueCurrentValue
        {
            get => _blackMasterBlackBlueCurrentValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueCurrentValue, value);
            }
        }

        public int BlackMasterBlackBlueMinValue
        {
            get => _blackMasterBlackBlueMinValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueMinValue, value);
            }
        }

        public int BlackMasterBlackBlueMaxValue
        {
            get => _blackMasterBlackBlueMaxValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueMaxValue, value);
            }
        }

        public double BlackMasterBlackBlueTicksValue
        {
            get => _blackMasterBlackBlueTicksValue;
            set
            {
                SetProperty(ref _blackMasterBlackBlueTicksValue, value);
            }
        }
        #endregion BlackMasterBlackBlue

        #region BlackGammaLebel
        public string BlackGammaLebelCurrentDisplayValue
        {
            get => _blackGammaLebelCurrentDisplayValue;
            set
            {
                SetProperty(ref _blackGammaLebelCurrentDisplayValue, value);
            }
        }

        public string BlackGammaLebelMinDisplayValue
        {
            get => _blackGammaLebelMinDisplayValue;
            set
            {
                SetProperty(ref _blackGammaLebelMinDisplayValue, value);
            }
        }

        public string BlackGammaLebelMaxDisplayValue
        {
            get => _blackGammaLebelMaxDisplayValue;
            set
            {
                SetProperty(ref _blackGammaLebelMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedBlackGammaLebelValue and dispatched, truncated, as an
        /// ImageDetailBlackGammaLebelChangedAction.
        /// </summary>
        public double BlackGammaLebelCurrentValue
        {
            get => _blackGammaLebelCurrentValue;
            set
            {
                SetProperty(ref _blackGammaLebelCurrentValue, value);
            }
        }

        public int BlackGammaLebelMinValue
        {
            get => _blackGammaLebelMinValue;
            set
            {
                SetProperty(ref _blackGammaLebelMinValue, value);
            }
        }

        public int BlackGammaLebelMaxValue
        {
            get => _blackGammaLebelMaxValue;
            set
            {
                SetProperty(ref _blackGammaLebelMaxValue, value);
            }
        }

        public double BlackGammaLebelTicksValue
        {
            get => _blackGammaLebelTicksValue;
            set
            {
                SetProperty(ref _blackGammaLebelTicksValue, value);
            }
        }
        #endregion BlackGammaLebel

        #region BlackGammaRange
        public string BlackGammaRangeCurrentDisplayValue
        {
            get => _blackGammaRangeCurrentDisplayValue;
            set
            {
                SetProperty(ref _blackGammaRangeCurrentDisplayValue, value);
            }
        }

        public string BlackGammaRangeMinDisplayValue
        {
            get => _blackGammaRangeMinDisplayValue;
            set
            {
                SetProperty(ref _blackGammaRangeMinDisplayValue, value);
            }
        }

        public string BlackGammaRangeMaxDisplayValue
        {
            get => _blackGammaRangeMaxDisplayValue;
            set
            {
                SetProperty(ref _blackGammaRangeMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedBlackGammaRangeValue and dispatched, truncated, as an
        /// ImageDetailBlackGammaRangeChangedAction.
        /// </summary>
        public double BlackGammaRangeCurrentValue
        {
            get => _blackGammaRangeCurrentValue;
            set
            {
                SetProperty(ref _blackGammaRangeCurrentValue, value);
            }
        }

        public int BlackGammaRangeMinValue
        {
            get => _blackGammaRangeMinValue;
            set
            {
                SetProperty(ref _blackGammaRangeMinValue, value);
            }
        }

        public int BlackGammaRangeMaxValue
        {
            get => _blackGammaRangeMaxValue;
            set
            {
                SetProperty(ref _blackGammaRangeMaxValue, value);
            }
        }

        public double BlackGammaRangeTicksValue
        {
            get => _blackGammaRangeTicksValue;
            set
            {
                SetProperty(ref _blackGammaRangeTicksValue, value);
            }
        }
        #endregion BlackGammaRange

        #region BlackGammaPoint
        public string BlackGammaPointCurrentDisplayValue
        {
            get => _blackGammaPointCurrentDisplayValue;
            set
            {
                SetProperty(ref _blackGammaPointCurrentDisplayValue, value);
            }
        }

        public string BlackGammaPointMinDisplayValue
        {
            get => _blackGammaPointMinDisplayValue;
            set
            {
                SetProperty(ref _blackGammaPointMinDisplayValue, value);
            }
        }

        public string BlackGammaPointMaxDisplayValue
        {
            get => _blackGammaPointMaxDisplayValue;
            set
            {
                SetProperty(ref _blackGammaPointMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Read by ChangedBlackGammaPointValue and dispatched, truncated, as an
        /// ImageDetailBlackGammaPointChangedAction.
        /// </summary>
        public double BlackGammaPointCurrentValue
        {
            get => _blackGammaPointCurrentValue;
            set
            {
                SetProperty(ref _blackGammaPointCurrentValue, value);
            }
        }

        public int BlackGammaPointMinValue
        {
            get => _blackGammaPointMinValue;
            set
            {
                SetProperty(ref _blackGammaPointMinValue, value);
            }
        }

        public int BlackGammaPointMaxValue
        {
            get => _blackGammaPointMaxValue;
            set
            {
                SetProperty(ref _blackGammaPointMaxValue, value);
            }
        }

        public double BlackGammaPointTicksValue
        {
            get => _blackGammaPointTicksValue;
            set
            {
                SetProperty(ref _blackGammaPointTicksValue, value);
            }
        }
        #endregion BlackGammaPoint

        #region KneeSlope
        public string KneeSlopeCurrentDisplayValue
        {
            get => _kneeSlopeCurrentDisplayValue;
            set
            {
                SetProperty(ref _kneeSlopeCurrentDisplayValue, value);
            }
        }

        public string KneeSlopeMinDisplayValue
        {
            get => _kneeSlopeMinDisplayValue;
            set
            {
                SetProperty(ref _kneeSlopeMinDisplayValue, value);
            }
        }

        public string KneeSlopeMaxDisplayValue
        {
            get => _kneeSlopeMaxDisplayValue;
            set
            {
                SetProperty(ref _kneeSlopeMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Zeroed by UpdateKnee when knee automatic is on or knee is off, even though the camera
        /// value was just copied in.
        /// </summary>
        public double KneeSlopeCurrentValue
        {
            get => _kneeSlopeCurrentValue;
            set
            {
                SetProperty(ref _kneeSlopeCurrentValue, value);
            }
        }

        public int KneeSlopeMinValue
        {
            get => _kneeSlopeMinValue;
            set
            {
                SetProperty(ref _kneeSlopeMinValue, value);
            }
        }

        public int KneeSlopeMaxValue
        {
            get => _kneeSlopeMaxValue;
            set
            {
                SetProperty(ref _kneeSlopeMaxValue, value);
            }
        }

        public double KneeSlopeTicksValue
        {
            get => _kneeSlopeTicksValue;
            set
            {
                SetProperty(ref _kneeSlopeTicksValue, value);
            }
        }
        #endregion KneeSlope

        #region KneePoint
        public string KneePointCurrentDisplayValue
        {
            get => _kneePointCurrentDisplayValue;
            set
            {
                SetProperty(ref _kneePointCurrentDisplayValue, value);
            }
        }

        public string KneePointMinDisplayValue
        {
            get => _kneePointMinDisplayValue;
            set
            {
                SetProperty(ref _kneePointMinDisplayValue, value);
            }
        }

        public string KneePointMaxDisplayValue
        {
            get => _kneePointMaxDisplayValue;
            set
            {
                SetProperty(ref _kneePointMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Zeroed under the same knee automatic or knee off conditions as the slope value.
        /// </summary>
        public double KneePointCurrentValue
        {
            get => _kneePointCurrentValue;
            set
            {
                SetProperty(ref _kneePointCurrentValue, value);
            }
        }

        public int KneePointMinValue
        {
            get => _kneePointMinValue;
            set
            {
                SetProperty(ref _kneePointMinValue, value);
            }
        }

        public int KneePointMaxValue
        {
            get => _kneePointMaxValue;
            set
            {
                SetProperty(ref _kneePointMaxValue, value);
            }
        }

        public double KneePointTicksValue
        {
            get => _kneePointTicksValue;
            set
            {
                SetProperty(ref _kneePointTicksValue, value);
            }
        }
        #endregion KneePoint

        #region KneeSaturation
        public string KneeSaturationCurrentDisplayValue
        {
            get => _kneeSaturationCurrentDisplayValue;
            set
            {
                SetProperty(ref _kneeSaturationCurrentDisplayValue, value);
            }
        }

        public string KneeSaturationMinDisplayValue
        {
            get => _kneeSaturationMinDisplayValue;
            set
            {
                SetProperty(ref _kneeSaturationMinDisplayValue, value);
            }
        }

        public string KneeSaturationMaxDisplayValue
        {
            get => _kneeSaturationMaxDisplayValue;
            set
            {
                SetProperty(ref _kneeSaturationMaxDisplayValue, value);
            }
        }

        /// <summary>
        /// Zeroed only when knee is off; it stays populated in automatic mode.
        /// </summary>
        public double KneeSaturationCurrentValue
        {
            get => _kneeSaturationCurrentValue;
            set
            {
                SetProperty(ref _kneeSaturationCurrentValue, value);
            }
        }

        public int KneeSaturationMinValue
        {
            get => _kneeSaturationMinValue;
            set
            {
                SetProperty(ref _kneeSaturationMinValue, value);
            }
        }

        public int KneeSaturationMaxValue
        {
            get => _kneeSaturationMaxValue;
            set
            {
                SetProperty(ref _kneeSaturationMaxValue, value);
            }
        }

        public double KneeSaturationTicksValue
        {
            get => _kneeSaturationTicksValue;
            set
            {
                SetProperty(ref _kneeSaturationTicksValue, value);
            }
        }
        #endregion KneeSaturation

        #region SharpnessLevel
        /// <summary>
        /// Gates both sharpness level commands; true after UpdateSharpness fills the section, false
        /// after ClearImageDetailSharpness.
        /// </summary>
        public bool CanSharpnessLevelCurrentValueChange
        {
            get => _canSharpnessLevelCurrentValueChange;
            set
            {
                SetProperty(ref _canSharpnessLevelCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Built on first read and cached in the field, so every binding shares one instance;
        /// ObservesProperty makes Prism raise CanExecuteChanged whenever the Can flag raises
        /// PropertyChanged, so bound controls enable and disable with it.
        /// </summary>
        public DelegateCommand OnSharpnessLevelValueChanged =>
            _onSharpnessLevelValueChanged ?? (_onSharpnessLevelValueChanged = new DelegateCommand(ChangedSharpnessLevelValue, () => CanSharpnessLevelCurrentValueChange).ObservesProperty(() => CanSharpnessLevelCurrentValueChange));

        /// <summary>
        /// Fires while the slider is moving and only refreshes the text, so no action reaches the
        /// store until the Changed command runs.
        /// </summary>
        public DelegateCommand OnSharpnessLevelValueChanging =>
            _onSharpnessLevelValueChanging ?? (_onSharpnessLevelValueChanging = new DelegateCommand(UpdateSharpnessLevelDisplayValue, () => CanSharpnessLevelCurrentValueChange).ObservesProperty(() => CanSharpnessLevelCurrentValueChange));
        /// <summary>
        /// Uses double.ToString with the current culture, so 12 shows as "12" and 12.5 as "12.5",
        /// or "12,5" under a comma-decimal culture, while the value later dispatched is 12.
        /// </summary>
        private void UpdateSharpnessLevelDisplayValue()
        {
            SharpnessLevelCurrentDisplayValue = SharpnessLevelCurrentValue.ToString();
        }
        #endregion SharpnessLevel

        #region SharpnessLimit
        /// <summary>
        /// Gates both sharpness limit commands; set together with the sharpness level flag in
        /// UpdateSharpness and ClearImageDetailSharpness.
        /// </summary>
        public bool CanSharpnessLimitCurrentValueChange
        {
            get => _canSharpnessLimitCurrentValueChange;
            set
            {
                SetProperty(ref _canSharpnessLimitCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; executes ChangedSharpnessLimitValue only while the limit flag is
        /// true.
        /// </summary>
        public DelegateCommand OnSharpnessLimitValueChanged =>
            _onSharpnessLimitValueChanged ?? (_onSharpnessLimitValueChanged = new DelegateCommand(ChangedSharpnessLimitValue, () => CanSharpnessLimitCurrentValueChange).ObservesProperty(() => CanSharpnessLimitCurrentValueChange));

        /// <summary>
        /// Live text update for sharpness limit during a drag; nothing is dispatched.
        /// </summary>
        public DelegateCommand OnSharpnessLimitValueChanging =>
            _onSharpnessLimitValueChanging ?? (_onSharpnessLimitValueChanging = new DelegateCommand(UpdateSharpnessLimitDisplayValue, () => CanSharpnessLimitCurrentValueChange).ObservesProperty(() => CanSharpnessLimitCurrentValueChange));
        private void UpdateSharpnessLimitDisplayValue()
        {
            SharpnessLimitCurrentDisplayValue = SharpnessLimitCurrentValue.ToString();
        }
        #endregion SharpnessLimit

        #region BlackMasterPedestal
        /// <summary>
        /// Gates both pedestal commands; false whenever the black section's dependency check fails.
        /// </summary>
        public bool CanBlackMasterPedestalCurrentValueChange
        {
            get => _canBlackMasterPedestalCurrentValueChange;
            set
            {
                SetProperty(ref _canBlackMasterPedestalCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; executes ChangedBlackMasterPedestalValue only while its flag is
        /// true.
        /// </summary>
        public DelegateCommand OnBlackMasterPedestalValueChanged =>
            _onBlackMasterPedestalValueChanged ?? (_onBlackMasterPedestalValueChanged = new DelegateCommand(ChangedBlackMasterPedestalValue, () => CanBlackMasterPedestalCurrentValueChange).ObservesProperty(() => CanBlackMasterPedestalCurrentValueChange));

        public DelegateCommand OnBlackMasterPedestalValueChanging =>
            _onBlackMasterPedestalValueChanging ?? (_onBlackMasterPedestalValueChanging = new DelegateCommand(UpdateBlackMasterPedestalDisplayValue, () => CanBlackMasterPedestalCurrentValueChange).ObservesProperty(() => CanBlackMasterPedestalCurrentValueChange));
        /// <summary>
        /// Live text update during a drag; the store is untouched until the Changed command runs.
        /// </summary>
        private void UpdateBlackMasterPedestalDisplayValue()
        {
            BlackMasterPedestalCurrentDisplayValue = BlackMasterPedestalCurrentValue.ToString();
        }
        #endregion BlackMasterPedestal

        #region BlackMasterBlackRed
        /// <summary>
        /// Gates both black red commands; set and cleared together with the pedestal and blue
        /// flags.
        /// </summary>
        public bool CanBlackMasterBlackRedCurrentValueChange
        {
            get => _canBlackMasterBlackRedCurrentValueChange;
            set
            {
                SetProperty(ref _canBlackMasterBlackRedCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedBlackMasterBlackRedValue.
        /// </summary>
        public DelegateCommand OnBlackMasterBlackRedValueChanged =>
            _onBlackMasterBlackRedValueChanged ?? (_onBlackMasterBlackRedValueChanged = new DelegateCommand(ChangedBlackMasterBlackRedValue, () => CanBlackMasterBlackRedCurrentValueChange).ObservesProperty(() => CanBlackMasterBlackRedCurrentValueChange));

        public DelegateCommand OnBlackMasterBlackRedValueChanging =>
            _onBlackMasterBlackRedValueChanging ?? (_onBlackMasterBlackRedValueChanging = new DelegateCommand(UpdateBlackMasterBlackRedDisplayValue, () => CanBlackMasterBlackRedCurrentValueChange).ObservesProperty(() => CanBlackMasterBlackRedCurrentValueChange));

        /// <summary>
        /// Mirrors the current double value into the black red text while dragging.
        /// </summary>
        private void UpdateBlackMasterBlackRedDisplayValue()
        {
            BlackMasterBlackRedCurrentDisplayValue = BlackMasterBlackRedCurrentValue.ToString();
        }
        #endregion BlackMasterBlackRed

        #region BlackMasterBlackBlue
        /// <summary>
        /// Gates both black blue commands; set and cleared together with the other black flags.
        /// </summary>
        public bool CanBlackMasterBlackBlueCurrentValueChange
        {
            get => _canBlackMasterBlackBlueCurrentValueChange;
            set
            {
                SetProperty(ref _canBlackMasterBlackBlueCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedBlackMasterBlackBlueValue.
        /// </summary>
        public DelegateCommand OnBlackMasterBlackBlueValueChanged =>
            _onBlackMasterBlackBlueValueChanged ?? (_onBlackMasterBlackBlueValueChanged = new DelegateCommand(ChangedBlackMasterBlackBlueValue, () => CanBlackMasterBlackBlueCurrentValueChange).ObservesProperty(() => CanBlackMasterBlackBlueCurrentValueChange));

        public DelegateCommand OnBlackMasterBlackBlueValueChanging =>
            _onBlackMasterBlackBlueValueChanging ?? (_onBlackMasterBlackBlueValueChanging = new DelegateCommand(UpdateBlackMasterBlackBlueDisplayValue, () => CanBlackMasterBlackBlueCurrentValueChange).ObservesProperty(() => CanBlackMasterBlackBlueCurrentValueChange));

        /// <summary>
        /// Mirrors the current double value into the black blue text while dragging.
        /// </summary>
        private void UpdateBlackMasterBlackBlueDisplayValue()
        {
            BlackMasterBlackBlueCurrentDisplayValue = BlackMasterBlackBlueCurrentValue.ToString();
        }
        #endregion BlackMasterBlackBlue

        #region BlackGammaLebel
        /// <summary>
        /// Gates both black gamma level commands; false whenever the black gamma dependency check
        /// fails.
        /// </summary>
        public bool CanBlackGammaLebelCurrentValueChange
        {
            get => _canBlackGammaLebelCurrentValueChange;
            set
            {
                SetProperty(ref _canBlackGammaLebelCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedBlackGammaLebelValue.
        /// </summary>
        public DelegateCommand OnBlackGammaLebelValueChanged =>
            _onBlackGammaLebelValueChanged ?? (_onBlackGammaLebelValueChanged = new DelegateCommand(ChangedBlackGammaLebelValue, () => CanBlackGammaLebelCurrentValueChange).ObservesProperty(() => CanBlackGammaLebelCurrentValueChange));

        public DelegateCommand OnBlackGammaLebelValueChanging =>
            _onBlackGammaLebelValueChanging ?? (_onBlackGammaLebelValueChanging = new DelegateCommand(UpdateBlackGammaLebelDisplayValue, () => CanBlackGammaLebelCurrentValueChange).ObservesProperty(() => CanBlackGammaLebelCurrentValueChange));
        /// <summary>
        /// Live text update for black gamma level during a drag.
        /// </summary>
        private void UpdateBlackGammaLebelDisplayValue()
        {
            BlackGammaLebelCurrentDisplayValue = BlackGammaLebelCurrentValue.ToString();
        }
        #endregion BlackGammaLebel

        #region BlackGammaRange
        /// <summary>
        /// Gates both black gamma range commands; set and cleared with the other black gamma flags.
        /// </summary>
        public bool CanBlackGammaRangeCurrentValueChange
        {
            get => _canBlackGammaRangeCurrentValueChange;
            set
            {
                SetProperty(ref _canBlackGammaRangeCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedBlackGammaRangeValue.
        /// </summary>
        public DelegateCommand OnBlackGammaRangeValueChanged =>
            _onBlackGammaRangeValueChanged ?? (_onBlackGammaRangeValueChanged = new DelegateCommand(ChangedBlackGammaRangeValue, () => CanBlackGammaRangeCurrentValueChange).ObservesProperty(() => CanBlackGammaRangeCurrentValueChange));

        public DelegateCommand OnBlackGammaRangeValueChanging =>
            _onBlackGammaRangeValueChanging ?? (_onBlackGammaRangeValueChanging = new DelegateCommand(UpdateBlackGammaRangeDisplayValue, () => CanBlackGammaRangeCurrentValueChange).ObservesProperty(() => CanBlackGammaRangeCurrentValueChange));
        /// <summary>
        /// Live text update for black gamma range during a drag.
        /// </summary>
        private void UpdateBlackGammaRangeDisplayValue()
        {
            BlackGammaRangeCurrentDisplayValue = BlackGammaRangeCurrentValue.ToString();
        }
        #endregion BlackGammaRange

        #region BlackGammaPoint
        /// <summary>
        /// Gates both black gamma point commands; set and cleared with the other black gamma flags.
        /// </summary>
        public bool CanBlackGammaPointCurrentValueChange
        {
            get => _canBlackGammaPointCurrentValueChange;
            set
            {
                SetProperty(ref _canBlackGammaPointCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedBlackGammaPointValue.
        /// </summary>
        public DelegateCommand OnBlackGammaPointValueChanged =>
            _onBlackGammaPointValueChanged ?? (_onBlackGammaPointValueChanged = new DelegateCommand(ChangedBlackGammaPointValue, () => CanBlackGammaPointCurrentValueChange).ObservesProperty(() => CanBlackGammaPointCurrentValueChange));

        public DelegateCommand OnBlackGammaPointValueChanging =>
            _onBlackGammaPointValueChanging ?? (_onBlackGammaPointValueChanging = new DelegateCommand(UpdateBlackGammaPointDisplayValue, () => CanBlackGammaPointCurrentValueChange).ObservesProperty(() => CanBlackGammaPointCurrentValueChange));
        /// <summary>
        /// Live text update for black gamma point during a drag.
        /// </summary>
        private void UpdateBlackGammaPointDisplayValue()
        {
            BlackGammaPointCurrentDisplayValue = BlackGammaPointCurrentValue.ToString();
        }
        #endregion BlackGammaPoint

        #region KneeSlope
        /// <summary>
        /// Unlike the other flags, UpdateKnee can set this true and then refine it: false in
        /// automatic mode, false while WhiteLevel100 is On, false when knee is off.
        /// </summary>
        public bool CanKneeSlopeCurrentValueChange
        {
            get => _canKneeSlopeCurrentValueChange;
            set
            {
                SetProperty(ref _canKneeSlopeCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedKneeSlopeValue while the slope flag
        /// allows it.
        /// </summary>
        public DelegateCommand OnKneeSlopeValueChanged =>
            _onKneeSlopeValueChanged ?? (_onKneeSlopeValueChanged = new DelegateCommand(ChangedKneeSlopeValue, () => CanKneeSlopeCurrentValueChange).ObservesProperty(() => CanKneeSlopeCurrentValueChange));

        public DelegateCommand OnKneeSlopeValueChanging =>
            _onKneeSlopeValueChanging ?? (_onKneeSlopeValueChanging = new DelegateCommand(UpdateKneeSlopeDisplayValue, () => CanKneeSlopeCurrentValueChange).ObservesProperty(() => CanKneeSlopeCurrentValueChange));
        /// <summary>
        /// Live text update for knee slope during a drag.
        /// </summary>
        private void UpdateKneeSlopeDisplayValue()
        {
            KneeSlopeCurrentDisplayValue = KneeSlopeCurrentValue.ToString();
        }
        #endregion KneeSlope

        #region KneePoint
        /// <summary>
        /// True only while knee is active and not automatic; UpdateKnee sets it provisionally and
        /// then narrows it.
        /// </summary>
        public bool CanKneePointCurrentValueChange
        {
            get => _canKneePointCurrentValueChange;
            set
            {
                SetProperty(ref _canKneePointCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedKneePointValue.
        /// </summary>
        public DelegateCommand OnKneePointValueChanged =>
            _onKneePointValueChanged ?? (_onKneePointValueChanged = new DelegateCommand(ChangedKneePointValue, () => CanKneePointCurrentValueChange).ObservesProperty(() => CanKneePointCurrentValueChange));

        public DelegateCommand OnKneePointValueChanging =>
            _onKneePointValueChanging ?? (_onKneePointValueChanging = new DelegateCommand(UpdateKneePointDisplayValue, () => CanKneePointCurrentValueChange).ObservesProperty(() => CanKneePointCurrentValueChange));
        /// <summary>
        /// Live text update for knee point during a drag.
        /// </summary>
        private void UpdateKneePointDisplayValue()
        {
            KneePointCurrentDisplayValue = KneePointCurrentValue.ToString();
        }
        #endregion KneePoint

        #region KneeSaturation
        /// <summary>
        /// True whenever knee is active, whether automatic or not; false when knee is off or the
        /// knee section is cleared.
        /// </summary>
        public bool CanKneeSaturationCurrentValueChange
        {
            get => _canKneeSaturationCurrentValueChange;
            set
            {
                SetProperty(ref _canKneeSaturationCurrentValueChange, value);
            }
        }

        /// <summary>
        /// Cached on first read; dispatches through ChangedKneeSaturationValue.
        /// </summary>
        public DelegateCommand OnKneeSaturationValueChanged =>
            _onKneeSaturationValueChanged ?? (_onKneeSaturationValueChanged = new DelegateCommand(ChangedKneeSaturationValue, () => CanKneeSaturationCurrentValueChange).ObservesProperty(() => CanKneeSaturationCurrentValueChange));

        public DelegateCommand OnKneeSaturationValueChanging =>
            _onKneeSaturationValueChanging ?? (_onKneeSaturationValueChanging = new DelegateCommand(UpdateKneeSaturationDisplayValue, () => CanKneeSaturationCurrentValueChange).ObservesProperty(() => CanKneeSaturationCurrentValueChange));
        /// <summary>
        /// Live text update for knee saturation during a drag.
        /// </summary>
        private void UpdateKneeSaturationDisplayValue()
        {
            KneeSaturationCurrentDisplayValue = KneeSaturationCurrentValue.ToString();
        }
        #endregion KneeSaturation

        #region KneeActiveChange
        /// <summary>
        /// True whenever the knee section is populated, even while knee is off, so the user can
        /// always turn knee back on; only ClearImageDetailKnee sets it false.
        /// </summary>
        public bool CanKneeActiveChange
        {
            get => _canKneeActiveChange;
            set
            {
                SetProperty(ref _canKneeActiveChange, value);
            }
        }
        /// <summary>
        /// Set from the camera's CurrentKneeActive by UpdateKnee, and to the negated command
        /// parameter by ChangeKneeActive.
        /// </summary>
        public bool IsKneeActiveSelected
        {
            get => _isKneeActiveSelected;
            set
            {
                SetProperty(ref _isKneeActiveSelected, value);
            }
        }

        /// <summary>
        /// The bool? parameter comes from the bound control; the can-execute delegate ignores it
        /// and depends only on CanKneeActiveChange, which ObservesProperty watches.
        /// </summary>
        public DelegateCommand<bool?> OnKneeActiveChanged
        {
            get
            {
                return _onKneeActiveChanged ?? (_onKneeActiveChanged = new DelegateCommand<bool?>((value) =>
                {
                    ChangeKneeActive(value);
                }, (_) =>
                {
                    return CanKneeActiveChange;
                }).ObservesProperty(() => CanKneeActiveChange));
            }
        }
        #endregion KneeActiveChange

        #region KneeAutomaticChange
        /// <summary>
        /// Usable only when knee active is checked and the ImageDetailKneeAutomatic dependency
        /// reports Enable.
        /// </summary>
        public bool CanKneeAutomaticChange
        {
            get => _canKneeAutomaticChange;
            set
            {
                SetProperty(ref _canKneeAutomaticChange, value);
            }
        }
        /// <summary>
        /// Set from the camera's CurrentKneeAutomatic even when knee is off, where the toggle is
        /// merely disabled.
        /// </summary>
        public bool IsKneeAutomaticSelected
        {
            get => _isKneeAutomaticSelected;
            set
            {
                SetProperty(ref _isKneeAutomaticSelected, value);
            }
        }

        /// <summary>
        /// Same structure as the knee active command: cached on first read, parameter forwarded to
        /// ChangeKneeAutomatic, gate read from CanKneeAutomaticChange.
        /// </summary>
        public DelegateCommand<bool?> OnKneeAutomaticChanged
        {
            get
            {
                return _onKneeAutomaticChanged ?? (_onKneeAutomaticChanged = new DelegateCommand<bool?>((value) =>
                {
                    ChangeKneeAutomatic(value);
                }, (_) =>
                {
                    return CanKneeAutomaticChange;
                }).ObservesProperty(() => CanKneeAutomaticChange));
            }
        }
        #endregion KneeAutomaticChange
        #endregion プロパティ

        #region イベント通知

        #region StateChanged
        /// <summary>
        /// Handles application-state emissions; other application-state changes that leave
        /// GroupList unchanged are ignored here.
        /// </summary>
        private void StateChanged()
        {
            // IsChanged on the group list is the only trigger, so a change in group selection or
            // in which cameras are controlled is what refreshes this panel from this path.
            if (_store.GetState().ApplicationState.GroupList.IsChanged)
            {
                // The gate is recomputed before the controls so both reflect the same selection.
                CanImageDetailControl = UpdateCanImageDetailControl();
                // Refreshes or clears every section for the newly selected camera.
                UpdateControlEnable();
            }
        }
        #endregion StateChanged

        #region InfoStateChanged
        /// <summary>
        /// Handles information-state emissions; the gate is recomputed on each one, but the sliders
        /// are refreshed only when a slice this panel reads has changed.
        /// </summary>
        private void InfoStateChanged()
        {
            // Runs before the null-safe checks below and depends on UpdateCanImageDetailControl's
            // requirement that exactly one group is selected.
            CanImageDetailControl = UpdateCanImageDetailControl();

            // SingleOrDefault yields null when no group is selected and throws if more than one
            // is.
            Group selectGroup = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
            // With no selected group the null-conditional gives a null count, which is not equal
            // to 1, so nothing is refreshed; with two controlled cameras the count is 2 and the
            // panel is likewise left alone.
            if ((selectGroup?.GroupCameraList.Count(c => c.DoesControl)) == 1)
            {
                // The count check guarantees at most one controlled camera, so SingleOrDefault
                // cannot throw here.
                var selectCameraMacAddress = selectGroup
                                                    ?.GroupCameraList.SingleOrDefault(c => c.DoesControl)
                                                    ?.MacAddress;
                // The information table is keyed by the camera's MacAddress; a camera with no
                // entry yet skips the refresh.
                InformationState info = _store.GetState().InformationState;
                if (selectCameraMacAddress is not null &&
                            info.CameraInformationTable.TryGetValue(selectCameraMacAddress, out CameraInformation cameraInfo))
                {
                    // These are the slices UpdateControlEnable reads: ImageDetail for the values,
                    // InfraredMode and Exposure for the shooting-mode rule, and WhiteLevel100 for
                    // knee slope. CurrentGamma is also listed, so a gamma change refreshes the
                    // panel too.
                    if (cameraInfo.ImageDetail.IsChanged ||
                        cameraInfo.InfraredMode.IsChanged ||
                        cameraInfo.Exposure.IsChanged ||
                        cameraInfo.CurrentGamma.IsChanged ||
                        cameraInfo.WhiteLevel100.IsChanged)
                    {
                        // The refresh reads the whole current state again rather than using the
                        // flags, so several slices changing at once still produce one consistent
                        // pass.
                        UpdateControlEnable();
                    }
                }
            }
        }
        #endregion InfoStateChanged

        #endregion イベント通知

        #region 関数

        #region 操作設定一覧の表示

        #region UpdateCanImageDetailControl
        /// <summary>
        /// Returns true only when the selected group has exactly one controlled camera, that camera
        /// has an entry in the information table, and the ImageDetail dependency check returns
        /// Enable. Single requires exactly one selected group and throws InvalidOperationException
        /// when there are none or several.
        /// </summary>
        private bool UpdateCanImageDetailControl()
        {
            State state = _store.GetState();
            // Example: a group of three cameras with one DoesControl gives a count of 1 and
            // continues; with two controlling cameras the count is 2 and the method returns false.
            if (state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() == 1)
            {
                // After the count check this lookup cannot find more than one match, so the
                // null-conditional chain ends only in a MacAddress or null.
                var selectedCameraMacAddress = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)
                     ?.GroupCameraList.SingleOrDefault(c => c.DoesControl)
                     ?.MacAddress;
                InformationState info = _store.GetState().InformationState;

                // Short-circuits left to right, so TryGetValue runs only for a non-null key and
                // the dependency check only when information exists; cameraInfo is definitely
                // assigned when it is used.
                return
                    selectedCameraMacAddress is not null &&
                    info.CameraInformationTable.TryGetValue(selectedCameraMacAddress, out CameraInformation cameraInfo) &&
                    InformationViewDependencyList.Instance.CheckDependency(cameraInfo, ViewDependencyFunction.ImageDetail) == CanUseStatus.Enable;
            }
            // Zero or several controlled cameras disable the panel.
            return false;
        }
        #endregion UpdateCanImageDetailControl

        #region UpdateControlEnable
        /// <summary>
        /// The central refresh. With exactly one controlled camera it derives two shared inputs,
        /// the panel's edit permission and the shooting-mode check, and passes them to the four
        /// section updaters. With any other count it clears everything.
        /// </summary>
        private void UpdateControlEnable()
        {
            // Like UpdateCanImageDetailControl, this requires exactly one selected group because
            // Single throws otherwise.
            if (_store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() == 1)
            {
                // Single on DoesControl is safe here because the count check above has just shown
                // there is exactly one match.
                string selectedCameraMacAddress = _store.GetState().ApplicationState.GroupList
                    .Entity.Single(g => g.IsSelected)
                    .GroupCameraList.Single(c => c.DoesControl)
                    .MacAddress;
                // The camera list must hold exactly one entry with this MacAddress, or Single
                // throws; IsControlEnabled later feeds canImageDetailChange.
                bool isControlEnabled = _store.GetState().ApplicationState.CameraList.Entity.Single(c => c.MacAddress == selectedCameraMacAddress).IsControlEnabled;

                // A camera with no information entry yet leaves every property at its previous
                // values, since neither the updaters nor ClearImageDetail run in that case.
                if (selectedCameraMacAddress is not null &&
                    _store.GetState().InformationState.CameraInformationTable.TryGetValue(selectedCameraMacAddress, out CameraInformation cameraInfo))
                {
                    //ImageDetail
                    bool canImageDetailChange = InformationViewDependencyList.Instance.CheckDependency(cameraInfo, ViewDependencyFunction.ImageDetail) == CanUseStatus.Enable &&
                                                             isControlEnabled;
                    // The snapshot passed to every updater, so all sections read the same
                    // ImageDetail entity.
                    ImageDetail imageDetail = cameraInfo.ImageDetail.Entity;
                    //Infraredモードで無効になる撮影モードを確認
                    bool isAcceptedShootingMode = cameraInfo.Exposure.Entity.CurrentShootingMode != ShootingMode.Portrait &&
                                               cameraInfo.Exposure.Entity.CurrentShootingMode != ShootingMode.Sports &&
                                               cameraInfo.Exposure.Entity.CurrentShootingMode != ShootingMode.Lowlight &&
                                               cameraInfo.Exposure.Entity.CurrentShootingMode != ShootingMode.Spotlight;

                    // The four calls write disjoint sets of properties, so their order does not
                    // affect the result; each one decides independently whether its section is
                    // filled or cleared.
                    UpdateSharpness(cameraInfo, imageDetail, canImageDetailChange, isAcceptedShootingMode);
                    UpdateBlack(cameraInfo, imageDetail, canImageDetailChange, isAcceptedShootingMode);
                    UpdateBlackGamma(cameraInfo, imageDetail, canImageDetailChange, isAcceptedShootingMode);
                    UpdateKnee(cameraInfo, imageDetail, canImageDetailChange, isAcceptedShootingMode);
                }
            }
            else
            {
                // Zero or several controlled cameras leave no single camera to show, so every
                // section is reset and every control disabled.
                ClearImageDetail();
            }
        }
        #endregion UpdateControlEnable

        #region ClearImageDetail
        /// <summary>
        /// Resets all four sections. For knee this also unchecks and disables both toggles.
        /// </summary>
        private void ClearImageDetail()
        {
            ClearImageDetailSharpness();
            ClearImageDetailBlack();
            ClearImageDetailBlackGamma();
            ClearImageDetailKnee();
        }
        #endregion ClearImageDetail

        #region UpdateSharpness

        #region UpdateSharpness
        /// <summary>
        /// Unlike the other section updaters, sharpness has no dependency check of its own; only
        /// the shared inputs decide whether it is filled.
        /// </summary>
        private void UpdateSharpness(
           CameraInformation info,
           ImageDetail imageDetail,
           bool canImageDetailChange,
           bool isAcceptedShootingMode)
        {
            // Either the camera permits image-detail edits, or the shooting mode is not one of the
            // four excluded modes and infrared is not ElectronicShutter. Example:
            // canImageDetailChange false with mode Sports clears the section; canImageDetailChange
            // false, mode not excluded and infrared off fills and enables it.
            if (canImageDetailChange ||
                (isAcceptedShootingMode && info.InfraredMode.Entity != InfraredState.ElectronicShutter))
            {
                //シャープ
                SharpnessLevelCurrentValue = imageDetail.SharpnessLevel.Value;
                // Bounds come from the camera's own range, so the slider limits change per camera.
                SharpnessLevelMinValue = imageDetail.SharpnessLevel.Min;
                SharpnessLevelMaxValue = imageDetail.SharpnessLevel.Max;
                // Interpolation formats the camera value with the current culture, matching the
                // ToString call used during drags.
                SharpnessLevelCurrentDisplayValue = $"{imageDetail.SharpnessLevel.Value}";
                SharpnessLevelMinDisplayValue = $"{imageDetail.SharpnessLevel.Min}";
                SharpnessLevelMaxDisplayValue = $"{imageDetail.SharpnessLevel.Max}";

                // The limit slider follows the same copy pattern as the level slider.
                SharpnessLimitCurrentValue = imageDetail.SharpnessLimit.Value;
                SharpnessLimitMinValue = imageDetail.SharpnessLimit.Min;
                SharpnessLimitMaxValue = imageDetail.SharpnessLimit.Max;
                SharpnessLimitCurrentDisplayValue = $"{imageDetail.SharpnessLimit.Value}";
                SharpnessLimitMinDisplayValue = $"{imageDetail.SharpnessLimit.Min}";
                SharpnessLimitMaxDisplayValue = $"{imageDetail.SharpnessLimit.Max}";

                // Flags are set after the values, so when CanExecuteChanged fires the bound
                // properties already hold the camera's numbers.
                CanSharpnessLevelCurrentValueChange = true;
                CanSharpnessLimitCurrentValueChange = true;
            }
            else
            {
                // Failing the condition clears only this section; the other sections decide for
                // themselves.
                ClearImageDetailSharpness();
            }
        }
        #endregion UpdateSharpness

        #region ClearImageDetailSharpness
        /// <summary>
        /// Resets both sharpness sliders to zero bounds, zero value and empty text, and disables
        /// their commands.
        /// </summary>
        private void ClearImageDetailSharpness()
        {
            //シャープ
            SharpnessLevelMinValue =
                SharpnessLevelMaxValue = 0;
            // Set after the bounds, so the zero value lands inside the collapsed [0, 0] range.
            SharpnessLevelCurrentValue = 0;
            // The chained assignment sets all three texts to string.Empty, not null, so bound text
            // shows blank.
            SharpnessLevelMaxDisplayValue =
                SharpnessLevelCurrentDisplayValue =
                SharpnessLevelMinDisplayValue = string.Empty;

            SharpnessLimitMinValue =
                SharpnessLimitMaxValue = 0;
            SharpnessLimitCurrentValue = 0;
            SharpnessLimitMaxDisplayValue =
                SharpnessLimitCurrentDisplayValue =
                SharpnessLimitMinDisplayValue = string.Empty;

            // Disabling both flags raises CanExecuteChanged through ObservesProperty, greying out
            // both sharpness commands.
            CanSharpnessLevelCurrentValueChange = false;
            CanSharpnessLimitCurrentValueChange = false;
        }
        #endregion ClearImageDetailSharpness

        #endregion UpdateSharpness

        #region UpdateBlack

        #region UpdateBlack
        /// <summary>
        /// Fills the three black sliders from the camera, but only when the ImageDetailBlack
        /// dependency allows it and the shared edit or shooting-mode condition holds.
        /// </summary>
        private void UpdateBlack(
            CameraInformation info,
            ImageDetail imageDetail,
            bool canImageDetailChange,
            bool isAcceptedShootingMode)
        {
            // This check takes precedence over canImageDetailChange: even a camera that permits
            // image-detail edits gets a cleared black section when this dependency is not Enable.
            if (InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ImageDetailBlack) != CanUseStatus.Enable)
            {
                ClearImageDetailBlack();
                return;
            }

            // Same rule as for sharpness: edit permission, or an accepted shooting mode with
            // infrared not set to ElectronicShutter.
            if (canImageDetailChange ||
                (isAcceptedShootingMode && info.InfraredMode.Entity != InfraredState.ElectronicShutter))
            {
                //ブラック
                BlackMasterPedestalCurrentValue = imageDetail.BlackMasterPedestal.Value;
                // Integer bounds from the camera's pedestal range.
                BlackMasterPedestalMinValue = imageDetail.BlackMasterPedestal.Min;
                BlackMasterPedestalMaxValue = imageDetail.BlackMasterPedestal.Max;
                BlackMasterPedestalCurrentDisplayValue = $"{imageDetail.BlackMasterPedestal.Value}";
                BlackMasterPedestalMinDisplayValue = $"{imageDetail.BlackMasterPedestal.Min}";
                BlackMasterPedestalMaxDisplayValue = $"{imageDetail.BlackMasterPedestal.Max}";

                // Black red follows the same copy pattern: value, bounds, then texts.
                BlackMasterBlackRedCurrentValue = imageDetail.BlackMasterBlackRed.Value;
                BlackMasterBlackRedMinValue = imageDetail.BlackMasterBlackRed.Min;
                BlackMasterBlackRedMaxValue = imageDetail.BlackMasterBlackRed.Max;
                BlackMasterBlackRedCurrentDisplayValue = $"{imageDetail.BlackMasterBlackRed.Value}";
                BlackMasterBlackRedMinDisplayValue = $"{imageDetail.BlackMasterBlackRed.Min}";
                BlackMasterBlackRedMaxDisplayValue = $"{imageDetail.BlackMasterBlackRed.Max}";

                // Black blue follows the same copy pattern.
                BlackMasterBlackBlueCurrentValue = imageDetail.BlackMasterBlackBlue.Value;
                BlackMasterBlackBlueMinValue = imageDetail.BlackMasterBlackBlue.Min;
                BlackMasterBlackBlueMaxValue = imageDetail.BlackMasterBlackBlue.Max;
                BlackMasterBlackBlueCurrentDisplayValue = $"{imageDetail.BlackMasterBlackBlue.Value}";
                BlackMasterBlackBlueMinDisplayValue = $"{imageDetail.BlackMasterBlackBlue.Min}";
                BlackMasterBlackBlueMaxDisplayValue = $"{imageDetail.BlackMasterBlackBlue.Max}";

                // All three black sliders become editable together; there is no per-slider
                // condition in this section.
                CanBlackMasterPedestalCurrentValueChange = true;
                CanBlackMasterBlackRedCurrentValueChange = true;
                CanBlackMasterBlackBlueCurrentValueChange = true;
            }
            else
            {
                // Clears the section when neither edit permission nor an accepted shooting mode
                // applies.
                ClearImageDetailBlack();
            }
        }
        #endregion UpdateBlack

        #region ClearImageDetailBlack
        /// <summary>
        /// Resets all three black sliders and disables their commands; also reached directly when
        /// the black dependency check fails.
        /// </summary>
        private void ClearImageDetailBlack()
        {
            //ブラック
            BlackMasterPedestalMinValue =
                BlackMasterPedestalMaxValue = 0;
            // Set after the bounds so the zero value lies inside the collapsed range.
            BlackMasterPedestalCurrentValue = 0;
            BlackMasterPedestalMaxDisplayValue =
                BlackMasterPedestalCurrentDisplayValue =
                BlackMasterPedestalMinDisplayValue = string.Empty;

            BlackMasterBlackRedMinValue =
                BlackMasterBlackRedMaxValue = 0;
            // Same zeroing for black red.
            BlackMasterBlackRedCurrentValue = 0;
            BlackMasterBlackRedMaxDisplayValue =
                BlackMasterBlackRedCurrentDisplayValue =
                BlackMasterBlackRedMinDisplayValue = string.Empty;

            BlackMasterBlackBlueMinValue =
                BlackMasterBlackBlueMaxValue = 0;
            // Same zeroing for black blue.
            BlackMasterBlackBlueCurrentValue = 0;
            BlackMasterBlackBlueMaxDisplayValue =
                BlackMasterBlackBlueCurrentDisplayValue =
                BlackMasterBlackBlueMinDisplayValue = string.Empty;

            // Disabling these raises CanExecuteChanged for all six black commands.
            CanBlackMasterPedestalCurrentValueChange = false;
            CanBlackMasterBlackRedCurrentValueChange = false;
            CanBlackMasterBlackBlueCurrentValueChange = false;
        }
        #endregion ClearImageDetailBlack

        #endregion UpdateBlack

        #region UpdateBlackGamma

        #region UpdateBlackGamma
        /// <summary>
        /// Structured like UpdateBlack, but gated by the ImageDetailBlackGamma dependency and
        /// writing the level, range and point sliders.
        /// </summary>
        private void UpdateBlackGamma(
            CameraInformation info,
            ImageDetail imageDetail,
            bool canImageDetailChange,
            bool isAcceptedShootingMode)
        {
            // A non-Enable result clears the section regardless of canImageDetailChange.
            if (InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ImageDetailBlackGamma) != CanUseStatus.Enable)
            {
                ClearImageDetailBlackGamma();
                return;
            }

            // Same edit or shooting-mode rule used by every section.
            if (canImageDetailChange ||
                (isAcceptedShootingMode && info.InfraredMode.Entity != InfraredState.ElectronicShutter))
            {
                //ブラックガンマ
                BlackGammaLebelCurrentValue = imageDetail.BlackGammaLebel.Value;
                // Bounds from the camera's black gamma level range.
                BlackGammaLebelMinValue = imageDetail.BlackGammaLebel.Min;
                BlackGammaLebelMaxValue = imageDetail.BlackGammaLebel.Max;
                BlackGammaLebelCurrentDisplayValue = $"{imageDetail.BlackGammaLebel.Value}";
                BlackGammaLebelMinDisplayValue = $"{imageDetail.BlackGammaLebel.Min}";
                BlackGammaLebelMaxDisplayValue = $"{imageDetail.BlackGammaLebel.Max}";

                // Range slider copied with the same pattern.
                BlackGammaRangeCurrentValue = imageDetail.BlackGammaRange.Value;
                BlackGammaRangeMinValue = imageDetail.BlackGammaRange.Min;
                BlackGammaRangeMaxValue = imageDetail.BlackGammaRange.Max;
                BlackGammaRangeCurrentDisplayValue = $"{imageDetail.BlackGammaRange.Value}";
                BlackGammaRangeMinDisplayValue = $"{imageDetail.BlackGammaRange.Min}";
                BlackGammaRangeMaxDisplayValue = $"{imageDetail.BlackGammaRange.Max}";

                // Point slider copied with the same pattern.
                BlackGammaPointCurrentValue = imageDetail.BlackGammaPoint.Value;
                BlackGammaPointMinValue = imageDetail.BlackGammaPoint.Min;
                BlackGammaPointMaxValue = imageDetail.BlackGammaPoint.Max;
                BlackGammaPointCurrentDisplayValue = $"{imageDetail.BlackGammaPoint.Value}";
                BlackGammaPointMinDisplayValue = $"{imageDetail.BlackGammaPoint.Min}";
                BlackGammaPointMaxDisplayValue = $"{imageDetail.BlackGammaPoint.Max}";

                // All three black gamma sliders become editable together.
                CanBlackGammaLebelCurrentValueChange = true;
                CanBlackGammaRangeCurrentValueChange = true;
                CanBlackGammaPointCurrentValueChange = true;
            }
            else
            {
                // Clears the section when the shared condition fails.
                ClearImageDetailBlackGamma();
            }
        }
        #endregion UpdateBlackGamma

        #region ClearImageDetailBlackGamma
        /// <summary>
        /// Resets the three black gamma sliders and disables their commands.
        /// </summary>
        private void ClearImageDetailBlackGamma()
        {
            //ブラックガンマ
            BlackGammaLebelMinValue =
                BlackGammaLebelMaxValue = 0;
            // Set after the bounds so the zero value lies inside the collapsed range.
            BlackGammaLebelCurrentValue = 0;
            BlackGammaLebelMaxDisplayValue =
                BlackGammaLebelCurrentDisplayValue =
                BlackGammaLebelMinDisplayValue = string.Empty;

            BlackGammaRangeMinValue =
                BlackGammaRangeMaxValue = 0;
            BlackGammaRangeCurrentValue = 0;
            BlackGammaRangeMaxDisplayValue =
                BlackGammaRangeCurrentDisplayValue =
                BlackGammaRangeMinDisplayValue = string.Empty;

            BlackGammaPointMinValue =
                BlackGammaPointMaxValue = 0;
            BlackGammaPointCurrentValue = 0;
            BlackGammaPointMaxDisplayValue =
                BlackGammaPointCurrentDisplayValue =
                BlackGammaPointMinDisplayValue = string.Empty;

            // Disabling these raises CanExecuteChanged for all six black gamma commands.
            CanBlackGammaLebelCurrentValueChange = false;
            CanBlackGammaRangeCurrentValueChange = false;
            CanBlackGammaPointCurrentValueChange = false;
        }
        #endregion ClearImageDetailBlackGamma

        #endregion UpdateBlackGamma

        #region UpdateKnee

        #region UpdateKnee
        /// <summary>
        /// Fills the knee section and then narrows it by the knee toggles. Knee off leaves only the
        /// active toggle usable; knee on but automatic leaves saturation and the automatic toggle;
        /// knee on and manual also enables point, and slope unless WhiteLevel100 is On.
        /// </summary>
        private void UpdateKnee(
            CameraInformation info,
            ImageDetail imageDetail,
            bool canImageDetailChange,
            bool isAcceptedShootingMode)
        {
            // Gated by the ImageDetailKnee dependency before anything else; failing it clears the
            // sliders and both toggles.
            if (InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ImageDetailKnee) != CanUseStatus.Enable)
            {
                ClearImageDetailKnee();
                return;
            }

            // Same edit or shooting-mode rule used by the other sections.
            if (canImageDetailChange ||
                (isAcceptedShootingMode && info.InfraredMode.Entity != InfraredState.ElectronicShutter))
            {
                //ニー
                KneeSlopeCurrentValue = imageDetail.KneeSlope.Value;
                // Bounds from the camera's knee slope range; they may be zeroed again a few lines
                // below.
                KneeSlopeMinValue = imageDetail.KneeSlope.Min;
                KneeSlopeMaxValue = imageDetail.KneeSlope.Max;
                KneeSlopeCurrentDisplayValue = $"{imageDetail.KneeSlope.Value}";
                KneeSlopeMinDisplayValue = $"{imageDetail.KneeSlope.Min}";
                KneeSlopeMaxDisplayValue = $"{imageDetail.KneeSlope.Max}";

                // Knee point copied with the same pattern.
                KneePointCurrentValue = imageDetail.KneePoint.Value;
                KneePointMinValue = imageDetail.KneePoint.Min;
                KneePointMaxValue = imageDetail.KneePoint.Max;
                KneePointCurrentDisplayValue = $"{imageDetail.KneePoint.Value}";
                KneePointMinDisplayValue = $"{imageDetail.KneePoint.Min}";
                KneePointMaxDisplayValue = $"{imageDetail.KneePoint.Max}";

                // Knee saturation copied with the same pattern.
                KneeSaturationCurrentValue = imageDetail.KneeSaturation.Value;
                KneeSaturationMinValue = imageDetail.KneeSaturation.Min;
                KneeSaturationMaxValue = imageDetail.KneeSaturation.Max;
                KneeSaturationCurrentDisplayValue = $"{imageDetail.KneeSaturation.Value}";
                KneeSaturationMinDisplayValue = $"{imageDetail.KneeSaturation.Min}";
                KneeSaturationMaxDisplayValue = $"{imageDetail.KneeSaturation.Max}";

                // Provisional flags; the branches below overwrite them according to the knee
                // toggles.
                CanKneeSlopeCurrentValueChange = true;
                CanKneePointCurrentValueChange = true;
                CanKneeSaturationCurrentValueChange = true;

                // Both toggle states come straight from the camera, overwriting any value left by
                // ChangeKneeActive or ChangeKneeAutomatic.
                IsKneeActiveSelected = imageDetail.CurrentKneeActive == KneeActive.On;
                IsKneeAutomaticSelected = imageDetail.CurrentKneeAutomatic == KneeAutomatic.On;
                // Knee active stays usable whether knee is on or off, so the user can always
                // switch it.
                CanKneeActiveChange = true;
                // Reads the property just set, so the branch follows the camera's
                // CurrentKneeActive.
                if (IsKneeActiveSelected)
                {
                    // Automatic is usable only while knee is on, and only if its own dependency
                    // reports Enable.
                    CanKneeAutomaticChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ImageDetailKneeAutomatic) == CanUseStatus.Enable;
                    // Saturation stays editable in both automatic and manual knee modes.
                    CanKneeSaturationCurrentValueChange = true;

                    // Example: knee On and automatic On takes this branch; slope and point are
                    // disabled and zeroed, while saturation keeps the camera values just copied
                    // in.
                    if (IsKneeAutomaticSelected)
                    {
                        CanKneeSlopeCurrentValueChange = false;
                        CanKneePointCurrentValueChange = false;
                        // Chained assignment zeroes the maximum first and then the minimum,
                        // collapsing the slope range to [0, 0] before the value is set to 0.
                        KneeSlopeMaxValue = KneeSlopeMinValue = 0;
                        KneeSlopeCurrentValue = 0;
                        KneeSlopeMaxDisplayValue =
                            KneeSlopeCurrentDisplayValue =
                            KneeSlopeMinDisplayValue = string.Empty;
                        KneePointMaxValue = KneePointMinValue = 0;
                        KneePointCurrentValue = 0;
                        KneePointMaxDisplayValue =
                            KneePointCurrentDisplayValue =
                            KneePointMinDisplayValue = string.Empty;
                        // Leaves the method with saturation populated and the automatic toggle's
                        // usability already decided.
                        return;
                    }
                    else
                    {
                        // Manual knee: WhiteLevel100 On locks only the slope, and the slope still
                        // shows its camera value and bounds.
                        if (info.WhiteLevel100.Entity == WhiteLevel100Mode.On)
                        {
                            CanKneeSlopeCurrentValueChange = false;
                        }
                        else
                        {
                            CanKneeSlopeCurrentValueChange = true;
                        }
                        // Knee point is editable whenever knee is on and manual.
                        CanKneePointCurrentValueChange = true;
                    }
                }
                else
                {
                    // Knee off: the automatic toggle and all three sliders are disabled, while
                    // CanKneeActiveChange remains true from above.
                    CanKneeAutomaticChange =
                       CanKneeSaturationCurrentValueChange =
                       CanKneeSlopeCurrentValueChange =
                       CanKneePointCurrentValueChange = false;
                    // Saturation is zeroed here, unlike in the automatic branch, because with knee
                    // off none of the knee sliders apply.
                    KneeSaturationMaxValue = KneeSaturationMinValue = 0;
                    KneeSaturationCurrentValue = 0;
                    KneeSaturationMaxDisplayValue =
                        KneeSaturationCurrentDisplayValue =
                        KneeSaturationMinDisplayValue = string.Empty;
                    // Slope is zeroed, as in the automatic branch.
                    KneeSlopeMaxValue = KneeSlopeMinValue = 0;
                    KneeSlopeCurrentValue = 0;
                    KneeSlopeMaxDisplayValue =
                        KneeSlopeCurrentDisplayValue =
                        KneeSlopeMinDisplayValue = string.Empty;
                    // Point is zeroed, as in the automatic branch.
                    KneePointMaxValue = KneePointMinValue = 0;
                    KneePointCurrentValue = 0;
                    KneePointMaxDisplayValue =
                        KneePointCurrentDisplayValue =
                        KneePointMinDisplayValue = string.Empty;
                }
            }
            else
            {
                // Failing the shared condition clears the sliders and also unchecks and disables
                // both knee toggles.
                ClearImageDetailKnee();
            }

        }
        #endregion UpdateKnee

        #region ClearImageDetailKnee
        /// <summary>
        /// Clearing knee also unchecks and disables both toggles, unlike the partial clears inside
        /// UpdateKnee, which keep knee active usable.
        /// </summary>
        private void ClearImageDetailKnee()
        {
            //ニー
            KneeSlopeMinValue =
                KneeSlopeMaxValue = 0;
            // Set after the bounds so the zero value lies inside the collapsed range.
            KneeSlopeCurrentValue = 0;
            KneeSlopeMaxDisplayValue =
                KneeSlopeCurrentDisplayValue =
                KneeSlopeMinDisplayValue = string.Empty;

            // Same zeroing for knee point.
            KneePointMinValue =
                KneePointMaxValue = 0;
            KneePointCurrentValue = 0;
            KneePointMaxDisplayValue =
                KneePointCurrentDisplayValue =
                KneePointMinDisplayValue = string.Empty;

            // Same zeroing for knee saturation.
            KneeSaturationMinValue =
                KneeSaturationMaxValue = 0;
            KneeSaturationCurrentValue = 0;
            KneeSaturationMaxDisplayValue =
                KneeSaturationCurrentDisplayValue =
                KneeSaturationMinDisplayValue = string.Empty;

            // A single chained assignment disables all three knee slider command pairs.
            CanKneeSlopeCurrentValueChange =
                CanKneePointCurrentValueChange =
                CanKneeSaturationCurrentValueChange = false;

            // Both toggles are unchecked here, whatever the camera last reported.
            IsKneeActiveSelected = false;
            IsKneeAutomaticSelected = false;
            // With both toggle gates false, ObservesProperty disables both knee commands as well.
            CanKneeActiveChange = false;
            CanKneeAutomaticChange = false;
        }
        #endregion ClearImageDetailKnee

        #endregion UpdateKnee
        #endregion 操作設定一覧の表示

        #region 操作設定一覧の変更

        #region シャープ
        /// <summary>
        /// Runs from the Changed command after the drag ends. The cast truncates toward zero, so
        /// 7.9 becomes 7 and -2.5 becomes -2.
        /// </summary>
        private void ChangedSharpnessLevelValue()
        {
            ChangeSharpnessLevelValues((int)SharpnessLevelCurrentValue);
        }

        /// <summary>
        /// Same truncating cast for sharpness limit before dispatch.
        /// </summary>
        private void ChangedSharpnessLimitValue()
        {
            ChangeSharpnessLimitValues((int)SharpnessLimitCurrentValue);
        }
        #endregion シャープ

        #region ブラック
        /// <summary>
        /// Truncates the pedestal slider value and hands it to the dispatch helper.
        /// </summary>
        private void ChangedBlackMasterPedestalValue()
        {
            ChangeBlackMasterPedestalValues((int)BlackMasterPedestalCurrentValue);
        }

        /// <summary>
        /// Truncates the black red slider value and hands it to the dispatch helper.
        /// </summary>
        private void ChangedBlackMasterBlackRedValue()
        {
            ChangeBlackMasterBlackRedValues((int)BlackMasterBlackRedCurrentValue);
        }

        /// <summary>
        /// Truncates the black blue slider value and hands it to the dispatch helper.
        /// </summary>
        private void ChangedBlackMasterBlackBlueValue()
        {
            ChangeBlackMasterBlackBlueValues((int)BlackMasterBlackBlueCurrentValue);
        }
        #endregion ブラック

        #region ブラックガンマ
        /// <summary>
        /// Truncates the black gamma level slider value before dispatch.
        /// </summary>
        private void ChangedBlackGammaLebelValue()
        {
            ChangeBlackGammaLebelValues((int)BlackGammaLebelCurrentValue);
        }

        /// <summary>
        /// Truncates the black gamma range slider value before dispatch.
        /// </summary>
        private void ChangedBlackGammaRangeValue()
        {
            ChangeBlackGammaRangeValues((int)BlackGammaRangeCurrentValue);
        }

        /// <summary>
        /// Truncates the black gamma point slider value before dispatch.
        /// </summary>
        private void ChangedBlackGammaPointValue()
        {
            ChangeBlackGammaPointValues((int)BlackGammaPointCurrentValue);
        }
        #endregion ブラックガンマ

        #region ニー
        /// <summary>
        /// Truncates the knee slope slider value before dispatch.
        /// </summary>
        private void ChangedKneeSlopeValue()
        {
            ChangeKneeSlopeValues((int)KneeSlopeCurrentValue);
        }

        /// <summary>
        /// Truncates the knee point slider value before dispatch.
        /// </summary>
        private void ChangedKneePointValue()
        {
            ChangeKneePointValues((int)KneePointCurrentValue);
        }

        /// <summary>
        /// Truncates the knee saturation slider value before dispatch.
        /// </summary>
        private void ChangedKneeSaturationValue()
        {
            ChangeKneeSaturationValues((int)KneeSaturationCurrentValue);
        }

        /// <summary>
        /// A null parameter does nothing. Otherwise the dispatched action is built from
        /// IsKneeActiveSelected as it stands when the command runs, not from the parameter, and the
        /// property is then set to the negated parameter.
        /// </summary>
        private void ChangeKneeActive(bool? value)
        {
            // A null parameter, which an indeterminate checkbox can pass, causes no action.
            if (value != null)
            {
                // Example: with IsKneeActiveSelected true the action carries KneeActive.On; if the
                // parameter was true, the property then becomes false until UpdateKnee next reads
                // CurrentKneeActive.
                _store.Dispatch(new ImageDetailKneeActiveChangedAction
                {
                    Active = IsKneeActiveSelected ?
                                            KneeActive.On :
                                            KneeActive.Off
                });

                // The cast cannot fail here because the null case was excluded above.
                IsKneeActiveSelected = !(bool)value;
            }
        }

        /// <summary>
        /// Mirrors ChangeKneeActive: the action is built from IsKneeAutomaticSelected as it stands,
        /// and the property is then set to the negated parameter.
        /// </summary>
        private void ChangeKneeAutomatic(bool? value)
        {
            // A null parameter causes no action.
            if (value != null)
            {
                // Builds the action from the property's current value, mapping true to
                // KneeAutomatic.On and false to KneeAutomatic.Off.
                _store.Dispatch(new ImageDetailKneeAutomaticChangedAction
                {
                    Automatic = IsKneeAutomaticSelected ?
                                            KneeAutomatic.On :
                                            KneeAutomatic.Off
                });

                // The property keeps this negated value until UpdateKnee next reads
                // CurrentKneeAutomatic from the camera.
                IsKneeAutomaticSelected = !(bool)value;
            }
        }
        #endregion ニー
        #endregion 操作設定一覧の変更

        #region 操作設定の変更

        #region シャープ

        /// <summary>
        /// Each dispatch helper wraps one integer in its action; any resulting InformationState
        /// change comes back through the constructor's subscription and InfoStateChanged.
        /// </summary>
        private void ChangeSharpnessLevelValues(int level)
        {
            _store.Dispatch(new ImageDetailSharpnessLevelChangedAction
            {
                SharpnessLevelValue = level
            });
        }

        /// <summary>
        /// Dispatches the truncated sharpness limit.
        /// </summary>
        private void ChangeSharpnessLimitValues(int limit)
        {
            _store.Dispatch(new ImageDetailSharpnessLimitChangedAction
            {
                SharpnessLimitValue = limit
            });
        }
        #endregion シャープ

        #region ブラック
        /// <summary>
        /// Dispatches the truncated pedestal value.
        /// </summary>
        private void ChangeBlackMasterPedestalValues(int pedestal)
        {
            _store.Dispatch(new ImageDetailBlackMasterPedestalChangedAction
            {
                BlackMasterPedestalValue = pedestal
            });
        }

        /// <summary>
        /// Dispatches the truncated black red value.
        /// </summary>
        private void ChangeBlackMasterBlackRedValues(int blackRed)
        {
            _store.Dispatch(new ImageDetailBlackMasterBlackRedChangedAction
            {
                BlackMasterBlackRedValue = blackRed
            });
        }

        /// <summary>
        /// Dispatches the truncated black blue value.
        /// </summary>
        private void ChangeBlackMasterBlackBlueValues(int blackBlue)
        {
            _store.Dispatch(new ImageDetailBlackMasterBlackBlueChangedAction
            {
                BlackMasterBlackBlueValue = blackBlue
            });
        }
        #endregion ブラック

        #region ブラックガンマ
        /// <summary>
        /// Dispatches the truncated black gamma level.
        /// </summary>
        private void ChangeBlackGammaLebelValues(int lebel)
        {
            _store.Dispatch(new ImageDetailBlackGammaLebelChangedAction
            {
                BlackGammaLebelValue = lebel
            });
        }

        /// <summary>
        /// Dispatches the truncated black gamma range.
        /// </summary>
        private void ChangeBlackGammaRangeValues(int range)
        {
            _store.Dispatch(new ImageDetailBlackGammaRangeChangedAction
            {
                BlackGammaRangeValue = range
            });
        }


        /// <summary>
        /// Dispatches the truncated black gamma point.
        /// </summary>
        private void ChangeBlackGammaPointValues(int point)
        {
            _store.Dispatch(new ImageDetailBlackGammaPointChangedAction
            {
                BlackGammaPointValue = point
            });
        }
        #endregion ブラックガンマ

        #region ニー
        /// <summary>
        /// Dispatches the truncated knee slope; it is reachable only while the slope flag is true,
        /// which UpdateKnee allows only for manual knee with WhiteLevel100 not On.
        /// </summary>
        private void ChangeKneeSlopeValues(int slope)
        {
            _store.Dispatch(new ImageDetailKneeSlopeChangedAction
            {
                KneeSlopeValue = slope
            });
        }

        /// <summary>
        /// Dispatches the truncated knee point; it is reachable only while knee is active and
        /// manual.
        /// </summary>
        private void ChangeKneePointValues(int point)
        {
            _store.Dispatch(new ImageDetailKneePointChangedAction
            {
                KneePointValue = point
            });
        }

        /// <summary>
        /// Dispatches the truncated knee saturation; it is reachable whenever knee is active.
        /// </summary>
        private void ChangeKneeSaturationValues(int saturation)
        {
            _store.Dispatch(new ImageDetailKneeSaturationChangedAction
            {
                KneeSaturationValue = saturation
            });
        }
        #endregion ニー
        #endregion 操作設定の変更

        #endregion 関数
    }
}
