/*
 * Drives the white balance panel for the one camera marked as controlled in the selected group. It
 * copies that camera's white balance data from the Redux store into bindable properties and turns
 * user input into store actions. Two store subscriptions drive the updates, and both can end in
 * UpdateControlEnable, which either fills the panel from the camera's information entry or empties
 * it through ClearWhiteBalance. Apart from the selected mode and the display strings shown while
 * dragging, the commands change no properties themselves: they dispatch actions, and the panel
 * changes again when new state reaches the subscriptions. Each command is gated by a Can…
 * property, and ObservesProperty re-evaluates the command whenever that flag changes.
 */
using Redux;
using Prism.Commands;
using Prism.Mvvm;
using System.Reactive.Linq;
using MultiCameraController.Models.States;
using MultiCameraController.Actions;
using System;
using System.Collections.Generic;
using MultiCameraController.Dependency;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;


namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Holds one set of slider ranges, values and labels for each white balance control (color
    /// temperature, CC, R gain, B gain), plus the mode list, the oneshot flag and the AWB lock.
    /// </summary>
    public class CameraOperationWhiteBalanceViewModel : BindableBase
    {
        #region fields

        /// <summary>
        /// Source of all camera and selection data and target of every dispatched action; each
        /// method reads it again with GetState instead of caching a state.
        /// </summary>
        private readonly IStore<State> _store;


        /// <summary>
        /// Gates mode selection; recomputed from the store on application changes flagged by
        /// StateChanged and on every information notification.
        /// </summary>
        private bool _canWhiteBalanceControl;

        /// <summary>
        /// Null while the panel is cleared; in that case the oneshot command dispatches nothing.
        /// </summary>
        private WhiteBalanceMode? _currentWhiteBalanceMode;
        /// <summary>
        /// Label strings beside the color temperature slider: min and max come from the ends of the
        /// camera's list, and current is the camera's value or, while dragging, the list entry at
        /// the slider position.
        /// </summary>
        private string _colorTemperatureCurrentValue;
        private string _colorTemperatureMinValue;
        private string _colorTemperatureMaxValue;
        /// <summary>
        /// Allowed color temperatures, indexed by slider position; assigned only in
        /// UpdateControlEnable's loaded branch, and ClearWhiteBalance does not reset it.
        /// </summary>
        private List<int> _colorTemperatureValueList;
        /// <summary>
        /// The three …Count fields are slider positions, that is, indexes into
        /// _colorTemperatureValueList, not counts; min is set to 0 in every branch and max to the
        /// last index.
        /// </summary>
        private int _colorTemperatureMinValueCount;
        private int _colorTemperatureMaxValueCount;
        private int _colorTemperatureCurrentValueCount;

        /// <summary>
        /// Label strings for CC: the ToString forms of the three ints below, or empty strings while
        /// CC is unavailable.
        /// </summary>
        private string _ccCurrentDisplayValue;
        private string _ccMinDisplayValue;
        private string _ccMaxDisplayValue;
        /// <summary>
        /// CC slider range and position in the camera's integer units, taken from KelvinCCValue or
        /// zeroed.
        /// </summary>
        private int _ccCurrentValue;
        private int _ccMinValue;
        private int _ccMaxValue;

        /// <summary>
        /// R gain labels; ClearRBGain sets all three to empty strings.
        /// </summary>
        private string _rGainCurrentDisplayValue;
        private string _rGainMinDisplayValue;
        private string _rGainMaxDisplayValue;
        /// <summary>
        /// A double because the slider binds to it; every path that sends it to the store truncates
        /// it with an int cast, so 12.7 goes out as 12.
        /// </summary>
        private double _rGainCurrentValue;
        private int _rGainMinValue;
        private int _rGainMaxValue;

        /// <summary>
        /// B gain labels; cleared together with the R gain labels, because ClearRBGain handles
        /// both.
        /// </summary>
        private string _bGainCurrentDisplayValue;
        private string _bGainMinDisplayValue;
        private string _bGainMaxDisplayValue;
        private double _bGainCurrentValue;
        private int _bGainMinValue;
        private int _bGainMaxValue;

        /// <summary>
        /// Enable flags, each gating one group of commands below; UpdateControlEnable recomputes
        /// them only in its loaded branch, and ClearWhiteBalance resets only CanAWBLockChange.
        /// </summary>
        private bool _canColorTemperatureCurrentValueChange;
        private bool _canRGainCurrentValueChange;
        private bool _canBGainCurrentValueChange;

        /// <summary>
        /// Gates the oneshot command; taken from the UptakeWhite dependency check.
        /// </summary>
        private bool _canUptakeWhiteExecute;

        private bool _canCCCurrentValueChange;

        private bool _canAWBLockChange;
        /// <summary>
        /// Set from the store's AWBLockValue and reset to false when the panel is cleared.
        /// </summary>
        private bool _isAWBLockOnSelected;



        #region DelegateCommands

        /// <summary>
        /// Each command is created on first access by the ??= properties below and reused
        /// afterwards, so its ObservesProperty link is set up once.
        /// </summary>
        private DelegateCommand<WhiteBalanceMode?> _onWhiteBalanceModeSelectionChanged;

        private DelegateCommand _onOneshotWhiteBalanceClicked;

        private DelegateCommand<double?> _onColorTemperatureCurrentValueChanged;
        private DelegateCommand _onColorTemperatureCurrentValueChanging;
        private DelegateCommand _onColorTemperatureDecrementClicked;
        private DelegateCommand _onColorTemperatureIncrementClicked;

        private DelegateCommand<double?> _onRGainCurrentValueChanged;

        private DelegateCommand _onRGainCurrentValueChanging;
        private DelegateCommand _onRGainDecrementClicked;
        private DelegateCommand _onRGainIncrementClicked;


        private DelegateCommand<double?> _onBGainCurrentValueChanged;
        private DelegateCommand _onBGainCurrentValueChanging;
        private DelegateCommand _onBGainDecrementClicked;
        private DelegateCommand _onBGainIncrementClicked;

        private DelegateCommand<double?> _onCCCurrentValueChanged;
        private DelegateCommand _onCCCurrentValueChanging;
        private DelegateCommand _onCCDecrementClicked;
        private DelegateCommand _onCCIncrementClicked;

        private DelegateCommand<bool?> _onAWBLockChanged;

        #endregion

        #region ListAndEnums

        // 表示順のソートリスト　[ auto,	氷結 ,	白熱電灯 ,	色温度	(CC) , RGain/BGain 	,	AWB SetA	,	AWB SetB ]
        private readonly List<WhiteBalanceMode> _modeSortList = new List<WhiteBalanceMode>
        { WhiteBalanceMode.Auto, WhiteBalanceMode.DayLight, WhiteBalanceMode.Tungsten, WhiteBalanceMode.Kelvin, WhiteBalanceMode.Manual, WhiteBalanceMode.SetA, WhiteBalanceMode.SetB };


        #endregion

        #region ObservableCollection

        /// <summary>
        /// Starts empty. UpdateWhiteBalanceModeList replaces it with a new collection, while
        /// ClearWhiteBalance clears the current instance in place.
        /// </summary>
        private ObservableCollection<ObservableWhiteBalanceList> _whiteBalanceModeList 
            = new ObservableCollection<ObservableWhiteBalanceList>();


        #endregion

        #endregion

        /// <summary>
        /// Each subscription compares an anonymous object holding one state slice, so a
        /// notification passes only when that slice is unequal to the previous one under its
        /// Equals.
        /// </summary>
        public CameraOperationWhiteBalanceViewModel(IStore<State> store)
        {
            _store = store;
            // Application changes go to StateChanged, which filters further by the IsChanged
            // flags.
            _store.DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => StateChanged());
            // Information changes go to InfoStateChanged, which recomputes CanWhiteBalanceControl
            // each time.
            _store.DistinctUntilChanged(state => new { state.InformationState })
                .Subscribe(_ => InfoStateChanged());
            // Lets the mode list be changed from threads other than the UI thread, since store
            // notifications may arrive on any thread. A list assigned later by
            // UpdateWhiteBalanceModeList is enabled there.
            BindingOperations.EnableCollectionSynchronization(WhiteBalanceModeList, new object());

        }

        #region Properties





        /// <summary>
        /// Changing it re-queries OnWhiteBalanceModeSelectionChanged through ObservesProperty, so
        /// the mode selector enables and disables with it.
        /// </summary>
        public bool CanWhiteBalanceControl
        {
            get => _canWhiteBalanceControl;
            set => SetProperty(ref _canWhiteBalanceControl, value);
        }


        


        /// <summary>
        /// Items follow _modeSortList order, filtered to the modes the camera reports; the view
        /// sees a property change when the whole list is replaced.
        /// </summary>
        public ObservableCollection<ObservableWhiteBalanceList> WhiteBalanceModeList
        {
            get => _whiteBalanceModeList;
            set => SetProperty(ref _whiteBalanceModeList, value);
        }

        /// <summary>
        /// カメラから取得したホワイトバランスモード.
        /// </summary>
        public WhiteBalanceMode? CurrentWhiteBalanceMode
        {
            get => _currentWhiteBalanceMode;
            set => SetProperty(ref _currentWhiteBalanceMode, value);
        }


        /// <summary>
        /// カメラから取得した色温度.
        /// </summary>
        public string ColorTemperatureCurrentValue
        {
            get => _colorTemperatureCurrentValue;
            set => SetProperty(ref _colorTemperatureCurrentValue, value);
        }
        /// <summary>
        /// 色温度の最小値表示値.
        /// </summary>
        public string ColorTemperatureMinValue
        {
            get => _colorTemperatureMinValue;
            set => SetProperty(ref _colorTemperatureMinValue, value);
        }

        /// <summary>
        /// 色温度の最大値表示値.
        /// </summary>
        public string ColorTemperatureMaxValue
        {
            get => _colorTemperatureMaxValue;
            set => SetProperty(ref _colorTemperatureMaxValue, value);
        }

        /// <summary>
        /// Slider position in _colorTemperatureValueList. UpdateColorTemperatureDisplayValue reads
        /// it to show the matching kelvin value, and the step buttons dispatch the index one above
        /// or below it.
        /// </summary>
        public int ColorTemperatureCurrentValueCount
        {
            get => _colorTemperatureCurrentValueCount;
            set => SetProperty(ref _colorTemperatureCurrentValueCount, value);
        }

        /// <summary>
        /// Always 0 after any refresh or clear, because every assignment in the code sets 0.
        /// </summary>
        public int ColorTemperatureMinValueCount
        {
            get => _colorTemperatureMinValueCount;
            set => SetProperty(ref _colorTemperatureMinValueCount, value);
        }

        /// <summary>
        /// Last list index, or 0 for an empty list or a cleared panel; for example, five entries
        /// give 4.
        /// </summary>
        public int ColorTemperatureMaxValueCount
        {
            get => _colorTemperatureMaxValueCount;
            set => SetProperty(ref _colorTemperatureMaxValueCount, value);
        }

        /// <summary>
        /// カメラから取得したWBCC.
        /// </summary>
        public string CCCurrentDisplayValue
        {
            get => _ccCurrentDisplayValue;
            set => SetProperty(ref _ccCurrentDisplayValue, value);
        }
        /// <summary>
        /// WBCCの最小値表示値.
        /// </summary>
        public string CCMinDisplayValue
        {
            get => _ccMinDisplayValue;
            set => SetProperty(ref _ccMinDisplayValue, value);
        }

        /// <summary>
        /// WBCCの最大値表示値.
        /// </summary>
        public string CCMaxDisplayValue
        {
            get => _ccMaxDisplayValue;
            set => SetProperty(ref _ccMaxDisplayValue, value);
        }

        /// <summary>
        /// WBCCスライダーのバインド用値.
        /// </summary>
        public int CCCurrentValue
        {
            get => _ccCurrentValue;
            set => SetProperty(ref _ccCurrentValue, value);
        }

        /// <summary>
        /// WBCCスライダーの最小値.
        /// </summary>
        public int CCMinValue
        {
            get => _ccMinValue;
            set => SetProperty(ref _ccMinValue, value);
        }

        /// <summary>
        /// WBCCスライダーの最大値.
        /// </summary>
        public int CCMaxValue
        {
            get => _ccMaxValue;
            set => SetProperty(ref _ccMaxValue, value);
        }

        /// <summary>
        /// カメラから取得したRGain.
        /// </summary>
        public string RGainCurrentDisplayValue
        {
            get => _rGainCurrentDisplayValue;
            set => SetProperty(ref _rGainCurrentDisplayValue, value);
        }
        /// <summary>
        /// RGainの最小リミット値.
        /// </summary>
        public string RGainMinDisplayValue
        {
            get => _rGainMinDisplayValue;
            set => SetProperty(ref _rGainMinDisplayValue, value);
        }

        /// <summary>
        /// RGainの最大リミット値.
        /// </summary>
        public string RGainMaxDisplayValue
        {
            get => _rGainMaxDisplayValue;
            set => SetProperty(ref _rGainMaxDisplayValue, value);
        }

        /// <summary>
        /// RGainスライダーのバインド用値.
        /// </summary>
        public double RGainCurrentValue
        {
            get => _rGainCurrentValue;
            set => SetProperty(ref _rGainCurrentValue, value);
        }

        /// <summary>
        /// RGainスライダの最小値.
        /// </summary>
        public int RGainMinValue
        {
            get => _rGainMinValue;
            set => SetProperty(ref _rGainMinValue, value);
        }

        /// <summary>
        /// RGainスライダの最大値.
        /// </summary>
        public int RGainMaxValue
        {
            get => _rGainMaxValue;
            set => SetProperty(ref _rGainMaxValue, value);
        }

        /// <summary>
        /// カメラから取得したBGain.
        /// </summary>
        public string BGainCurrentDisplayValue
        {
            get => _bGainCurrentDisplayValue;
            set => SetProperty(ref _bGainCurrentDisplayValue, value);
        }

        /// <summary>
        /// BGainの最小リミット値.
        /// </summary>
        public string BGainMinDisplayValue
        {
            get => _bGainMinDisplayValue;
            set => SetProperty(ref _bGainMinDisplayValue, value);
        }

        /// <summary>
        /// BGainの最大リミット値.
        /// </summary>
        public string BGainMaxDisplayValue
        {
            get => _bGainMaxDisplayValue;
            set => SetProperty(ref _bGainMaxDisplayValue, value);
        }

        /// <summary>
        /// BGainスライダーのバインド用値.
        /// </summary>
        public double BGainCurrentValue
        {
            get => _bGainCurrentValue;
            set => SetProperty(ref _bGainCurrentValue, value);
        }

        /// <summary>
        /// BGainスライダの最小値.
        /// </summary>
        public int BGainMinValue
        {
            get => _bGainMinValue;
            set => SetProperty(ref _bGainMinValue, value);
        }

        /// <summary>
        /// BGainスライダの最大値.
        /// </summary>
        public int BGainMaxValue
        {
            get => _bGainMaxValue;
            set => SetProperty(ref _bGainMaxValue, value);
        }





        /// <summary>
        /// Gates all four color temperature commands; it comes from the ColorTemperature_CC
        /// dependency when CC is usable and from the ColorTemperature dependency otherwise.
        /// </summary>
        public bool CanColorTemperatureCurrentValueChange
        {
            get => _canColorTemperatureCurrentValueChange;
            set => SetProperty(ref _canColorTemperatureCurrentValueChange, value);
        }

        /// <summary>
        /// Gates the R gain commands and is one of the three conditions for loading any gain
        /// values.
        /// </summary>
        public bool CanRGainCurrentValueChange
        {
            get => _canRGainCurrentValueChange;
            set => SetProperty(ref _canRGainCurrentValueChange, value);
        }

        /// <summary>
        /// Gates the B gain commands; if it is false, the R gain values are cleared as well.
        /// </summary>
        public bool CanBGainCurrentValueChange
        {
            get => _canBGainCurrentValueChange;
            set => SetProperty(ref _canBGainCurrentValueChange, value);
        }


        /// <summary>
        /// Gates OnOneshotWhiteBalanceClicked.
        /// </summary>
        public bool CanUptakeWhiteExecute
        {
            get => _canUptakeWhiteExecute;
            set => SetProperty(ref _canUptakeWhiteExecute, value);
        }

        /// <summary>
        /// Comes from the WhiteBalanceCC dependency and also chooses which color temperature
        /// dependency applies.
        /// </summary>
        public bool CanCCCurrentValueChange
        {
            get => _canCCCurrentValueChange;
            set => SetProperty(ref _canCCCurrentValueChange, value);
        }


        /// <summary>
        /// The only enable flag that ClearWhiteBalance sets back to false.
        /// </summary>
        public bool CanAWBLockChange
        {
            get => _canAWBLockChange;
            set => SetProperty(ref _canAWBLockChange, value);
        }
        /// <summary>
        /// オートホワイトバランスロックの有効状態　trueがOn.
        /// </summary>
        public bool IsAWBLockOnSelected
        {
            get => _isAWBLockOnSelected;
            set => SetProperty(ref _isAWBLockOnSelected, value);
        }




        #region DelegateCommands

        /// <summary>
        /// A null parameter passes the can-execute check but is ignored by ChangeWhiteBalanceMode.
        /// </summary>
        public DelegateCommand<WhiteBalanceMode?> OnWhiteBalanceModeSelectionChanged =>
            _onWhiteBalanceModeSelectionChanged ??= new DelegateCommand<WhiteBalanceMode?>(mode => ChangeWhiteBalanceMode(mode), _ => CanWhiteBalanceControl)
            .ObservesProperty(() => CanWhiteBalanceControl);

        /// <summary>
        /// Dispatches the current mode with the action, so it does nothing while no mode is loaded.
        /// </summary>
        public DelegateCommand OnOneshotWhiteBalanceClicked =>
            _onOneshotWhiteBalanceClicked ??= new DelegateCommand(ExecuteOneshotWhiteBalance, () => CanUptakeWhiteExecute).ObservesProperty(() => CanUptakeWhiteExecute);

        #region ColorTemperature

        /// <summary>
        /// Receives a slider position as a double, which ChangeColorTemperatureValue maps to a
        /// kelvin value through the cached list.
        /// </summary>
        public DelegateCommand<double?> OnColorTemperatureCurrentValueChanged =>
            _onColorTemperatureCurrentValueChanged ??= new DelegateCommand<double?>(
                value => ChangeColorTemperatureValue(value), _ => CanColorTemperatureCurrentValueChange)
            .ObservesProperty(() => CanColorTemperatureCurrentValueChange);

        /// <summary>
        /// Takes no parameter and dispatches nothing; it reads ColorTemperatureCurrentValueCount so
        /// the label follows the slider during a drag.
        /// </summary>
        public DelegateCommand OnColorTemperatureCurrentValueChanging =>
            _onColorTemperatureCurrentValueChanging ??= new DelegateCommand(() => UpdateColorTemperatureDisplayValue(), () => CanColorTemperatureCurrentValueChange)
            .ObservesProperty(() => CanColorTemperatureCurrentValueChange);


        /// <summary>
        /// Steps one list entry down, not one kelvin; the new index is dispatched and the position
        /// itself is not changed here.
        /// </summary>
        public DelegateCommand OnColorTemperatureDecrementClicked =>
            _onColorTemperatureDecrementClicked ??= new DelegateCommand(DecrementColorTemperatureValue, () => CanColorTemperatureCurrentValueChange)
            .ObservesProperty(() => CanColorTemperatureCurrentValueChange);

        /// <summary>
        /// Steps one list entry up; it does nothing at the last index.
        /// </summary>
        public DelegateCommand OnColorTemperatureIncrementClicked =>
            _onColorTemperatureIncrementClicked ??= new DelegateCommand(IncrementColorTemperatureValue, () => CanColorTemperatureCurrentValueChange)
            .ObservesProperty(() => CanColorTemperatureCurrentValueChange);

        #endregion

        #region RGain

        /// <summary>
        /// Sends the new R gain together with the current B gain, because gains are always
        /// dispatched as a pair.
        /// </summary>
        public DelegateCommand<double?> OnRGainCurrentValueChanged =>
            _onRGainCurrentValueChanged ??= new DelegateCommand<double?>(value => ChangeRGainValue(value), _ => CanRGainCurrentValueChange)
            .ObservesProperty(() => CanRGainCurrentValueChange);

        /// <summary>
        /// Updates only the label during a drag; nothing is dispatched.
        /// </summary>
        public DelegateCommand OnRGainCurrentValueChanging =>
            _onRGainCurrentValueChanging ??= new DelegateCommand(() => UpdateRGainDisplayValue(), () => CanRGainCurrentValueChange)
            .ObservesProperty(() => CanRGainCurrentValueChange);


        /// <summary>
        /// Dispatches R gain minus one, bounded below by RGainMinValue.
        /// </summary>
        public DelegateCommand OnRGainDecrementClicked =>
            _onRGainDecrementClicked ??= new DelegateCommand(DecrementRGainValue, () => CanRGainCurrentValueChange)
            .ObservesProperty(() => CanRGainCurrentValueChange);

        /// <summary>
        /// Dispatches R gain plus one, bounded above by RGainMaxValue.
        /// </summary>
        public DelegateCommand OnRGainIncrementClicked =>
            _onRGainIncrementClicked ??= new DelegateCommand(IncrementRGainValue, () => CanRGainCurrentValueChange)
            .ObservesProperty(() => CanRGainCurrentValueChange);

        #endregion

        #region BGain

        /// <summary>
        /// Sends the new B gain together with the current R gain.
        /// </summary>
        public DelegateCommand<double?> OnBGainCurrentValueChanged =>
            _onBGainCurrentValueChanged ??= new DelegateCommand<double?>(value => ChangeBGainValue(value), _ => CanBGainCurrentValueChange)
            .ObservesProperty(() => CanBGainCurrentValueChange);

        /// <summary>
        /// Updates only the B gain label during a drag.
        /// </summary>
        public DelegateCommand OnBGainCurrentValueChanging =>
            _onBGainCurrentValueChanging ??= new DelegateCommand(() => UpdateBGainDisplayValue(), () => CanBGainCurrentValueChange)
            .ObservesProperty(() => CanBGainCurrentValueChange);


        /// <summary>
        /// Dispatches B gain minus one, bounded below by BGainMinValue.
        /// </summary>
        public DelegateCommand OnBGainDecrementClicked =>
            _onBGainDecrementClicked ??= new DelegateCommand(DecrementBGainValue, () => CanBGainCurrentValueChange)
            .ObservesProperty(() => CanBGainCurrentValueChange);

        /// <summary>
        /// Dispatches B gain plus one, bounded above by BGainMaxValue.
        /// </summary>
        public DelegateCommand OnBGainIncrementClicked =>
            _onBGainIncrementClicked ??= new DelegateCommand(IncrementBGainValue, () => CanBGainCurrentValueChange)
            .ObservesProperty(() => CanBGainCurrentValueChange);

        #endregion

        #region CC

        /// <summary>
        /// Passes the slider value on to ChangeCCValue, which truncates it to an int.
        /// </summary>
        public DelegateCommand<double?> OnCCCurrentValueChanged =>
            _onCCCurrentValueChanged ??= new DelegateCommand<double?>(value => ChangeCCValue(value), _ => CanCCCurrentValueChange)
            .ObservesProperty(() => CanCCCurrentValueChange);

        /// <summary>
        /// Updates only the CC label during a drag.
        /// </summary>
        public DelegateCommand OnCCCurrentValueChanging =>
            _onCCCurrentValueChanging ??= new DelegateCommand(() => UpdateCCDisplayValue(), () => CanCCCurrentValueChange)
            .ObservesProperty(() => CanCCCurrentValueChange);

        /// <summary>
        /// Dispatches CC minus one, bounded below by CCMinValue.
        /// </summary>
        public DelegateCommand OnCCDecrementClicked =>
            _onCCDecrementClicked ??= new DelegateCommand(DecrementCCValue, () => CanCCCurrentValueChange)
            .ObservesProperty(() => CanCCCurrentValueChange);

        /// <summary>
        /// Dispatches CC plus one, bounded above by CCMaxValue.
        /// </summary>
        public DelegateCommand OnCCIncrementClicked =>
            _onCCIncrementClicked ??= new DelegateCommand(IncrementCCValue, () => CanCCCurrentValueChange)
            .ObservesProperty(() => CanCCCurrentValueChange);
        #endregion

        /// <summary>
        /// Same create-once pattern as the other commands, written with ?? and an assignment
        /// instead of ??=.
        /// </summary>
        public DelegateCommand<bool?> OnAWBLockChanged =>
            _onAWBLockChanged ?? (_onAWBLockChanged = new DelegateCommand<bool?>(value => ChangeAWBLock(value), _ => CanAWBLockChange)
                .ObservesProperty(() => CanAWBLockChange));
        #endregion

        #endregion

        #region method

        #region WhiteBalanceMode

        /// <summary>
        /// Dispatches the new mode, sets it locally, then has UpdateControlEnable refill the whole
        /// panel from whatever state the store holds after the dispatch.
        /// </summary>
        private void ChangeWhiteBalanceMode(WhiteBalanceMode? mode)
        {
            // A null mode does nothing.
            if (mode != null)
            {
                _store.Dispatch(new WhiteBalanceModeChangedAction() { Mode = (WhiteBalanceMode)mode });

                CurrentWhiteBalanceMode = (WhiteBalanceMode)mode;

                UpdateControlEnable();
            }
        }


        #endregion

        #region Oneshot

        /// <summary>
        /// No mode loaded means no dispatch; the command is additionally gated by
        /// CanUptakeWhiteExecute.
        /// </summary>
        private void ExecuteOneshotWhiteBalance()
        {
            if (CurrentWhiteBalanceMode != null)
            {
                _store.Dispatch(new OneshotWhiteBalanceButtonClickedAction() { Mode = (WhiteBalanceMode)CurrentWhiteBalanceMode });
            }
        }


        #endregion

        #region ColorTemperature

        /// <summary>
        /// Also called by the step methods, which pass the neighbouring index as the value.
        /// </summary>
        private void ChangeColorTemperatureValue(double? value)
        {
            // The slider reports a position in _colorTemperatureValueList, not a kelvin value, so
            // the value is cast to an index and looked up. Positions past the end of the list are
            // dropped without dispatching.
            if (value != null && _colorTemperatureValueList.Count() > (int)value)
            {
                // Example: with the list [3200, 4300, 5600], slider values 1.0 and 1.9 both
                // truncate to index 1 and dispatch 4300, while 3.0 is dropped.
                _store.Dispatch(new ColorTemperatureChangedAction() { Value = _colorTemperatureValueList[(int)value] });
            }
        }

        /// <summary>
        /// ドラッグ中の値を表示する.
        /// </summary>
        private void UpdateColorTemperatureDisplayValue()
        {
            // With an empty list every position fails this check, so the label keeps its previous
            // text.
            if (_colorTemperatureValueList.Count() <= ColorTemperatureCurrentValueCount)
            {
                return;
            }
            ColorTemperatureCurrentValue = ConvertColorTemperatureDisplayValue(_colorTemperatureValueList[ColorTemperatureCurrentValueCount]);
        }

        private void DecrementColorTemperatureValue()
        {
            // At position 0 nothing is sent; otherwise index position minus one goes to the store,
            // and the slider moves only when UpdateControlEnable next loads the camera's value.
            if (ColorTemperatureCurrentValueCount > ColorTemperatureMinValueCount)
            {
                ChangeColorTemperatureValue(ColorTemperatureCurrentValueCount - 1);
            }
        }
        private void IncrementColorTemperatureValue()
        {
            // Example: with three entries the maximum position is 2, so at 2 nothing is sent and
            // at 1 index 2 is dispatched.
            if (ColorTemperatureCurrentValueCount < ColorTemperatureMaxValueCount)
            {
                ChangeColorTemperatureValue(ColorTemperatureCurrentValueCount + 1);
            }
        }

        #endregion

        #region RGain

        /// <summary>
        /// R and B travel in one action, so changing R resends the current B, truncated to an int.
        /// </summary>
        private void ChangeRGainValue(double? value)
        {
            if (value != null)
            {
                ChangeRBGainValues((int)value, (int)BGainCurrentValue);
            }
        }

        /// <summary>
        /// ドラッグ中の値を表示する.
        /// </summary>
        private void UpdateRGainDisplayValue()
        {
            // Uses double.ToString with the current culture, so a fractional slider position shows
            // its decimals, for example 12.5.
            RGainCurrentDisplayValue = RGainCurrentValue.ToString();
        }

        private void DecrementRGainValue()
        {
            // Compares the truncated value with the int limit: at 10.6 with a minimum of 10 the
            // check 10 > 10 fails, so no step is sent.
            if ((int)RGainCurrentValue > RGainMinValue)
            {
                ChangeRBGainValues((int)RGainCurrentValue - 1, (int)BGainCurrentValue);
            }
        }

        private void IncrementRGainValue()
        {
            if ((int)RGainCurrentValue < RGainMaxValue)
            {
                // Steps from the truncated value, so 10.6 is sent as 11.
                ChangeRBGainValues((int)RGainCurrentValue + 1, (int)BGainCurrentValue);
            }
        }

        #endregion

        #region BGain

        private void ChangeBGainValue(double? value)
        {
            if (value != null)
            {
                // The bound R gain is truncated and sent unchanged alongside the new B value; for
                // example, R 12.4 and B 30.8 go out as 12 and 30.
                ChangeRBGainValues((int)RGainCurrentValue, (int)value);
            }
        }

        /// <summary>
        /// ドラッグ中の値を表示する.
        /// </summary>
        private void UpdateBGainDisplayValue()
        {
            // Shows the raw double, exactly as UpdateRGainDisplayValue does for R.
            BGainCurrentDisplayValue = BGainCurrentValue.ToString();
        }

        private void DecrementBGainValue()
        {
            // Example: B 5.9 with a minimum of 5 truncates to 5, so no step down is sent.
            if ((int)BGainCurrentValue > BGainMinValue)
            {
                ChangeRBGainValues((int)RGainCurrentValue, (int)BGainCurrentValue - 1);
            }
        }

        private void IncrementBGainValue()
        {
            if ((int)BGainCurrentValue < BGainMaxValue)
            {
                ChangeRBGainValues((int)RGainCurrentValue, (int)BGainCurrentValue + 1);
            }
        }


        #endregion

        /// <summary>
        /// Shared exit for all gain commands. The step methods check limits before calling it, and
        /// slider values are passed as given.
        /// </summary>
        private void ChangeRBGainValues(int rGain, int bGain)
        {
            _store.Dispatch(new WhiteBalanceRBGainChangedAction() { RGainValue = rGain, BGainValue = bGain });
        }

        #region CC

        private void ChangeCCValue(double? value)
        {
            if (value != null)
            {
                // Truncates the slider value, so 3.8 is sent as 3.
                _store.Dispatch(new WhiteBalanceCCChangedAction() { Value = (int)value });
            }
        }

        /// <summary>
        /// ドラッグ中の値を表示する.
        /// </summary>
        private void UpdateCCDisplayValue()
        {
            // CCCurrentValue is an int, so the label never shows decimals.
            CCCurrentDisplayValue = CCCurrentValue.ToString();
        }

        private void DecrementCCValue()
        {
            // Bounded by CCMinValue; the dispatched value is one below the bound current value,
            // and CCCurrentValue itself is not changed here.
            if (CCCurrentValue > CCMinValue)
            {
                _store.Dispatch(new WhiteBalanceCCChangedAction() { Value = CCCurrentValue - 1 });
            }
        }
        private void IncrementCCValue()
        {
            // Bounded by CCMaxValue, so at the maximum nothing is sent.
            if (CCCurrentValue < CCMaxValue)
            {
                _store.Dispatch(new WhiteBalanceCCChangedAction() { Value = CCCurrentValue + 1 });
            }
        }
        #endregion

        #region AWB Lock

        private void ChangeAWBLock(bool? value)
        {
            if (value != null)
            {
                // Maps the toggle's true to AWBLock.On and false to AWBLock.Off; a null
                // (indeterminate) toggle sends nothing.
                _store.Dispatch(new AWBLockChangedAction() { Value = (bool)value ? WhiteBalance.AWBLock.On : WhiteBalance.AWBLock.Off });
            }
        }


        #endregion

        /// <summary>
        /// Reacts to application state changes. Controls are recomputed only when the group list or
        /// the camera list is flagged as changed, so selection changes and a camera that stops or
        /// starts answering refresh the panel and unrelated changes do not.
        /// </summary>
        private void StateChanged()
        {
            if (_store.GetState().ApplicationState.GroupList.IsChanged || _store.GetState().ApplicationState.CameraList.IsChanged)
            {
                CanWhiteBalanceControl = UpdateCanWhiteBalanceControl();
                UpdateControlEnable();
            }
        }

        /// <summary>
        /// Recomputes CanWhiteBalanceControl on every information notification. The full refresh
        /// runs only when exactly one camera is controlled and its entry flags a change in white
        /// balance, exposure, infrared mode, CC availability or color bar mode.
        /// </summary>
        private void InfoStateChanged()
        {
            CanWhiteBalanceControl = UpdateCanWhiteBalanceControl();

            // Without a selected group, SingleOrDefault gives null, the ?. makes the count null,
            // and null == 1 is false, so nothing further runs.
            if (_store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList
                .Count(c => c.DoesControl) == 1)
            {
                // Repeats the lookup to get the address; null here means the controlled camera has
                // no MAC address.
                string macAddress = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
                if (macAddress == null)
                {
                    return;
                }
                // A camera with no information entry yet leaves the panel as it is.
                if (_store.GetState().InformationState.CameraInformationTable.TryGetValue(macAddress,
                        out var info))
                {
                    if (info.WhiteBalance.IsChanged || info.Exposure.IsChanged || info.InfraredMode.IsChanged || info.CanUseWhiteBalanceCC.IsChanged || info.ColorbarMode.IsChanged)
                    {
                        UpdateControlEnable();
                    }
                }
            }

        }
        #region Update

        /// <summary>
        /// Returns true only when exactly one camera in the selected group is controlled, it has an
        /// information entry, and the WhiteBalance dependency reports Enable. For example, two
        /// controlled cameras give false.
        /// </summary>
        private bool UpdateCanWhiteBalanceControl()
        {
            State state = _store.GetState();
            // Uses Single, so it expects exactly one selected group to exist.
            if (state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl)
                .Count() == 1)
            {
                string macAddress = state.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
                InformationState infoState = _store.GetState().InformationState;
                // The null address check comes first, so TryGetValue is only called with an
                // address.
                return macAddress != null && infoState.CameraInformationTable.TryGetValue(macAddress, out var info) && InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.WhiteBalance) == CanUseStatus.Enable;
            }

            return false;
        }



        /// <summary>
        /// Rebuilds the whole panel from the store. Values load only when exactly one camera is
        /// controlled, that camera is Connectable in the camera list, it has an information entry
        /// and its infrared mode is Off; otherwise ClearWhiteBalance empties the panel.
        /// </summary>
        private void UpdateControlEnable()
        {
            if (_store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl)
                .Count() == 1)
            {
                string targetMacAddress = _store.GetState().ApplicationState.GroupList.Entity
                    .Single(g => g.IsSelected).GroupCameraList.Single(c => c.DoesControl).MacAddress;
                Camera target = _store.GetState().ApplicationState.CameraList.Entity
                    .SingleOrDefault(c => c.MacAddress == targetMacAddress);
                // Null when the controlled camera is missing from the camera list; null never
                // equals Connectable, so that case clears the panel.
                CameraState? cameraState = target?.State;
                if (targetMacAddress != null && _store.GetState().InformationState.CameraInformationTable.TryGetValue(targetMacAddress,
                        out var info))
                {
                    // Any infrared mode other than Off leads to the ClearWhiteBalance call below.
                    if (cameraState == CameraState.Connectable && info.InfraredMode.Entity == InfraredState.Off)
                    {
                        var whiteBalance = info.WhiteBalance.Entity;
                        // Cached for the color temperature commands, which map slider positions
                        // through it.
                        _colorTemperatureValueList = whiteBalance.ColorTemperatureValueList;
                        // The mode list is rebuilt as a new collection on every refresh.
                        UpdateWhiteBalanceModeList(whiteBalance.WhiteBalanceModeList);
                        CurrentWhiteBalanceMode = whiteBalance.WhiteBalanceMode;
                        // In Manual mode the color temperature range is emptied instead of loaded,
                        // and the CC block below is emptied for Manual too.
                        if (CurrentWhiteBalanceMode != WhiteBalanceMode.Manual)
                        {
                            // On an empty list FirstOrDefault and LastOrDefault return 0, so both
                            // labels read "0".
                            ColorTemperatureMinValue = whiteBalance.ColorTemperatureValueList.FirstOrDefault().ToString();
                            ColorTemperatureMaxValue = whiteBalance.ColorTemperatureValueList.LastOrDefault().ToString();
                            ColorTemperatureCurrentValue = ConvertColorTemperatureDisplayValue(whiteBalance.ColorTemperatureValue);
                            ColorTemperatureMinValueCount = 0;
                            // Last valid index, guarded so an empty list gives 0 instead of -1.
                            ColorTemperatureMaxValueCount = whiteBalance.ColorTemperatureValueList.Count() > 0 ? whiteBalance.ColorTemperatureValueList.Count() - 1 : 0;
                            // Position of the camera's current value; a value missing from the
                            // list falls back to 0 while the label still shows the real value.
                            // Example: [3200, 4300, 5600] with 5600 gives 2, and with 5000 gives
                            // 0.
                            ColorTemperatureCurrentValueCount = whiteBalance.ColorTemperatureValueList.Contains(whiteBalance.ColorTemperatureValue) ? whiteBalance.ColorTemperatureValueList
                                .Select((item, index) => new { Index = index, Item = item })
                                .FirstOrDefault(item => item.Item == whiteBalance.ColorTemperatureValue).Index : 0;
                        }
                        else
                        {
                            ColorTemperatureMaxValueCount = ColorTemperatureCurrentValueCount = ColorTemperatureMinValueCount = 0;
                            ColorTemperatureMaxValue = ColorTemperatureCurrentValue = ColorTemperatureMinValue = string.Empty;
                        }

                        // CC is checked first because its result selects which color temperature
                        // dependency applies.
                        CanCCCurrentValueChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.WhiteBalanceCC) == CanUseStatus.Enable;

                        if (CanCCCurrentValueChange)
                        {
                            CanColorTemperatureCurrentValueChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ColorTemperature_CC) == CanUseStatus.Enable;
                        }
                        else
                        {
                            CanColorTemperatureCurrentValueChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.ColorTemperature) == CanUseStatus.Enable;
                        }

                        // Uses the camera's CC flag rather than CanCCCurrentValueChange, so
                        // whether values load and whether the slider is enabled are decided
                        // separately.
                        if (info.CanUseWhiteBalanceCC.Entity && CurrentWhiteBalanceMode != WhiteBalanceMode.Manual)
                        {
                            CCMinValue = whiteBalance.KelvinCCValue.Min;
                            CCMaxValue = whiteBalance.KelvinCCValue.Max;
                            CCCurrentValue = whiteBalance.KelvinCCValue.Value;
                            CCMinDisplayValue = CCMinValue.ToString();
                            CCMaxDisplayValue = CCMaxValue.ToString();
                            CCCurrentDisplayValue = CCCurrentValue.ToString();
                        }
                        else
                        {
                            CCMaxValue = CCCurrentValue = CCMinValue = 0;
                            CCMaxDisplayValue = CCCurrentDisplayValue = CCMinDisplayValue = string.Empty;
                        }

                        CanRGainCurrentValueChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.RGain) == CanUseStatus.Enable;
                        CanBGainCurrentValueChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.BGain) == CanUseStatus.Enable;

                        // Gains load only when the camera supports R/B gain and both gain
                        // dependencies are Enable; if either fails, both gains are cleared
                        // together.
                        if (whiteBalance.CanUseRBGain && CanRGainCurrentValueChange && CanBGainCurrentValueChange)
                        {
                            RGainCurrentValue = whiteBalance.RGain.Value;
                            RGainMinValue = whiteBalance.RGain.Min;
                            RGainMaxValue = whiteBalance.RGain.Max;
                            RGainCurrentDisplayValue = whiteBalance.RGain.Value.ToString();
                            RGainMinDisplayValue = whiteBalance.RGain.Min.ToString();
                            RGainMaxDisplayValue = whiteBalance.RGain.Max.ToString();

                            BGainCurrentValue = whiteBalance.BGain.Value;
                            BGainMinValue = whiteBalance.BGain.Min;
                            BGainMaxValue = whiteBalance.BGain.Max;
                            BGainCurrentDisplayValue = whiteBalance.BGain.Value.ToString();
                            BGainMinDisplayValue = whiteBalance.BGain.Min.ToString();
                            BGainMaxDisplayValue = whiteBalance.BGain.Max.ToString();
                        }
                        else
                        {
                            ClearRBGain();
                        }


                        // Comes from the UptakeWhite dependency and gates the oneshot command.
                        CanUptakeWhiteExecute = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.UptakeWhite) == CanUseStatus.Enable;


                        // Comes from the AWBLock dependency and is the only flag that is also
                        // reset on clear.
                        CanAWBLockChange = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.AWBLock) == CanUseStatus.Enable;

                        // The toggle shows On only for AWBLock.On; any other value shows Off.
                        IsAWBLockOnSelected = whiteBalance.AWBLockValue == WhiteBalance.AWBLock.On;

                        // Returning here keeps the ClearWhiteBalance below for the failing paths
                        // only.
                        return;


                    }
                }
                // Reached when the camera has no information entry, is not Connectable, or has
                // infrared mode on.
                ClearWhiteBalance();
            }
            else
            {
                // Reached when zero or several cameras in the selected group are controlled.
                ClearWhiteBalance();
            }
        }

        /// <summary>
        /// ホワイトバランス系のViewに値を設定する.
        /// </summary>
        private void ClearWhiteBalance()
        {
            // Resets values, labels and the mode; CanAWBLockChange is the only enable flag it
            // touches, and _colorTemperatureValueList keeps its last contents.
            ColorTemperatureMaxValueCount = ColorTemperatureCurrentValueCount = ColorTemperatureMinValueCount = 0;
            ColorTemperatureMaxValue = ColorTemperatureCurrentValue = ColorTemperatureMinValue = string.Empty;
            ClearRBGain();
            CurrentWhiteBalanceMode = null;
            // Clears the bound collection in place, so the view gets a collection reset rather
            // than a property change.
            WhiteBalanceModeList.Clear();
            CCMaxValue = CCCurrentValue = CCMinValue = 0;
            CCMaxDisplayValue = CCCurrentDisplayValue = CCMinDisplayValue = string.Empty;
            CanAWBLockChange = false;
            IsAWBLockOnSelected = false;
        }

        /// <summary>
        /// Also used on its own when gain is unavailable but the rest of the panel is loaded.
        /// </summary>
        private void ClearRBGain()
        {
            RGainMinValue = RGainMaxValue = 0;
            RGainCurrentValue = 0;
            RGainMaxDisplayValue = RGainCurrentDisplayValue = RGainMinDisplayValue = string.Empty;
            BGainMinValue = BGainMaxValue = 0;
            BGainCurrentValue = 0;
            BGainMaxDisplayValue = BGainCurrentDisplayValue = BGainMinDisplayValue = string.Empty;
        }

        /// <summary>
        /// Filters the fixed display order by the modes the camera lists, so the camera's own order
        /// is ignored and any mode absent from _modeSortList is dropped. Example: [Manual, Auto,
        /// Kelvin] becomes Auto, Kelvin, Manual.
        /// </summary>
        private void UpdateWhiteBalanceModeList(List<WhiteBalanceMode> modeList)
        {
            ObservableCollection<ObservableWhiteBalanceList> list = new ObservableCollection<ObservableWhiteBalanceList>();
            _modeSortList.Where(m => modeList.Contains(m)).ToList().ForEach(m =>
            {
                // Each item pairs the mode, which is the value sent on selection, with its
                // localized label.
                list.Add(new ObservableWhiteBalanceList { Mode = m, DisplayString = ConvertWhiteBalanceModeToStringResource(m) });
            });
            // Replacing the whole collection raises one property change instead of a change for
            // each item. The new collection may be changed from other threads too.
            BindingOperations.EnableCollectionSynchronization(list, new object());
            WhiteBalanceModeList = list;
        }

        #endregion

        #region Converter

        /// <summary>
        /// ホワイトバランスモードをもとにリソースから名称を取得する.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private string ConvertWhiteBalanceModeToStringResource(WhiteBalanceMode mode)
        {
            // Any mode value not listed falls back to the manual label.
            switch (mode)
            {
                case WhiteBalanceMode.Auto:
                    return Properties.Resources.auto;
                case WhiteBalanceMode.DayLight:
                    return Properties.Resources.sunLight;
                case WhiteBalanceMode.Kelvin:
                    return Properties.Resources.colorTemperature;
                case WhiteBalanceMode.Manual:
                    return Properties.Resources.manual;
                case WhiteBalanceMode.Tungsten:
                    return Properties.Resources.lightBulb;
                case WhiteBalanceMode.SetA:
                    return Properties.Resources.setA;
                case WhiteBalanceMode.SetB:
                    return Properties.Resources.setB;
                default:
                    return Properties.Resources.manual;
            }
        }

        /// <summary>
        /// 色温度の値を表示文字列に変換する.
        /// </summary>
        /// <param name="input">表示する値.</param>
        /// <returns>表示する文字列.</returns>
        private string ConvertColorTemperatureDisplayValue(double input)
        {
            // Plain ToString with the current culture and no unit; for example, 5600 gives "5600".
            return input.ToString();
        }

        #endregion
        #endregion
    }
}
