/*
 * Drives a crop-control panel for the one camera marked for control in the selected group. It
 * mirrors a Redux store into bindable properties and turns UI commands into store actions. Two
 * store subscriptions, one for application state and one for information state, both lead to
 * UpdateControl. UpdateControl rebuilds output names, source-crop lists, crop toggles, visibility
 * flags and the slider range from current state, or clears them when no single connectable,
 * crop-capable camera is found. Commands never write the model directly: each dispatches an action
 * and relies on the next store state to refresh the panel, and slider gestures follow a start,
 * changing, changed sequence tracked by two private flags.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Prism.Commands;
using Redux;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Properties;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Every bindable property goes through Prism's SetProperty; setters that feed computed
    /// properties also raise those dependents explicitly, even when the assigned value equals the
    /// old one.
    /// </summary>
    public class CameraOperationCropViewModel : BindableBase
    {
        /// <summary>
        /// Source of all state reads and the sink for every dispatched action; each handler calls
        /// GetState afresh rather than caching a snapshot.
        /// </summary>
        private readonly IStore<State> _store;

        /// <summary>
        /// このグループを制御できるかどうか
        /// </summary>
        private bool _canControl;
        public bool CanControl
        {
            get { return _canControl; }
            set 
            { 
                // Feeds IsEnabledIcon, so that computed property is notified after the value is
                // stored.
                SetProperty(ref _canControl, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// コントロールアイコンが有効かどうか
        /// </summary>
        public bool IsEnabledIcon
        {
            // Computed with no backing field: true only when the camera passes the crop dependency
            // check and at least one output or crop control is usable. Example: CanControl true,
            // both outputs false, CanUseTargetCrop1 true gives true.
            get { return CanControl && (CanUseOutput1 || CanUseOutput2 || CanUseTargetCrop || CanCropScaleCurrentValueChange); }
        }

        public bool CanUseTargetCrop
        {
            // Computed; refreshed through the CanUseTargetCrop1 and CanUseTargetCrop2 setters,
            // which both raise its change notification.
            get { return CanUseTargetCrop1 || CanUseTargetCrop2;  }
        }

        /// <summary>
        /// _canUseCrop1変更通知フラグ
        /// </summary>
        private bool _canUseTargetCrop1;
        public bool CanUseTargetCrop1
        {
            get { return _canUseTargetCrop1; }
            set 
            { 
                // A crop's usability feeds both computed properties, so both are notified after
                // the value is stored.
                SetProperty(ref _canUseTargetCrop1, value);
                RaisePropertyChanged(nameof(CanUseTargetCrop));
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// _canUseCrop2変更通知プロパティ
        /// </summary>
        private bool _canUseTargetCrop2;
        public bool CanUseTargetCrop2
        {
            get { return _canUseTargetCrop2; }
            set 
            { 
                SetProperty(ref _canUseTargetCrop2, value);
                RaisePropertyChanged(nameof(CanUseTargetCrop));
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// _checkedTargetCrop1変更通知プロパティ
        /// </summary>
        private bool _isCheckedTargetCrop1;
        /// <summary>
        /// Set from the store by UpdateTargetCrop and cleared locally by ChangeTargetCrop;
        /// GetCurrentTargetCrop reads it to decide which crop the slider edits.
        /// </summary>
        public bool IsCheckedTargetCrop1
        {
            get { return _isCheckedTargetCrop1; }
            set { SetProperty(ref _isCheckedTargetCrop1, value); }
        }

        /// <summary>
        /// _checkedTargetCrop2変更通知プロパティ
        /// </summary>
        private bool _isCheckedTargetCrop2;
        public bool IsCheckedTargetCrop2
        {
            get { return _isCheckedTargetCrop2; }
            set { SetProperty(ref _isCheckedTargetCrop2, value); }
        }

        /// <summary>
        /// _isVisibleCrop1変更通知フラグ
        /// </summary>
        private bool _isVisibleCropOnSelected1;
        /// <summary>
        /// Read by ChangeIsVisibleCrop as the value to send, and by UpdateEnabledCrop and
        /// UpdateSliderCrop to lock the target toggle and the slider while crop 1 is hidden.
        /// </summary>
        public bool IsVisibleCropOnSelected1
        {
            get { return _isVisibleCropOnSelected1; }
            set { SetProperty(ref _isVisibleCropOnSelected1, value); }
        }

        /// <summary>
        /// _isVisibleCrop2変更通知フラグ
        /// </summary>
        private bool _isVisibleCropOnSelected2;
        public bool IsVisibleCropOnSelected2
        {
            get { return _isVisibleCropOnSelected2; }
            set { SetProperty(ref _isVisibleCropOnSelected2, value); }
        }

        /// <summary>
        /// _isEnableToggleCrop1変更通知プロパティ
        /// </summary>
        private bool _isEnabledTargetCrop1;
        /// <summary>
        /// Written only by UpdateEnabledCrop; true only when crop 1 is both usable and visible.
        /// </summary>
        public bool IsEnabledTargetCrop1
        {
            get { return _isEnabledTargetCrop1; }
            set { SetProperty(ref _isEnabledTargetCrop1, value); }
        }

        /// <summary>
        /// _isEnableToggleCrop2変更通知プロパティ
        /// </summary>
        private bool _isEnabledTargetCrop2;
        public bool IsEnabledTargetCrop2
        {
            get { return _isEnabledTargetCrop2; }
            set { SetProperty(ref _isEnabledTargetCrop2, value); }
        }

        /// <summary>
        /// _isEnableToggleVisibleCrop1変更通知プロパティ
        /// </summary>
        private bool _isEnabledVisibleToggleTargetCrop1;
        /// <summary>
        /// Written only by UpdateEnabledCrop; true whenever crop 1 is usable, whatever its
        /// visibility.
        /// </summary>
        public bool IsEnabledVisibleToggleTargetCrop1
        {
            get { return _isEnabledVisibleToggleTargetCrop1; }
            set { SetProperty(ref _isEnabledVisibleToggleTargetCrop1, value); }
        }

        /// <summary>
        /// _isEnableToggleVisibleCrop2変更通知プロパティ
        /// </summary>
        private bool _isEnabledVisibleToggleTargetCrop2;
        public bool IsEnabledVisibleToggleTargetCrop2
        {
            get { return _isEnabledVisibleToggleTargetCrop2; }
            set { SetProperty(ref _isEnabledVisibleToggleTargetCrop2, value); }
        }

        /// <summary>
        /// _canUse1変更通知プロパティ
        /// </summary>
        private bool _canUseOutput1;
        /// <summary>
        /// Starts true when the camera reports output 1, then is narrowed by CanSelectOutputCrop;
        /// it also gates OnOutput1SelectionChanged.
        /// </summary>
        public bool CanUseOutput1
        {
            get { return _canUseOutput1; }
            set 
            { 
                SetProperty(ref _canUseOutput1, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }
        /// <summary>
        /// _canUse2変更通知プロパティ
        /// </summary>
        private bool _canUseOutput2;
        public bool CanUseOutput2
        {
            get { return _canUseOutput2; }
            set 
            { 
                SetProperty(ref _canUseOutput2, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// _output1Name変更通知プロパティ
        /// </summary>
        private string _output1Name = string.Empty;
        /// <summary>
        /// Holds the label from ConvertOutputDestinationToString, or an empty string when the
        /// camera reports no output 1.
        /// </summary>
        public string Output1Name
        {
            get { return _output1Name; }
            set { SetProperty(ref _output1Name, value); }
        }

        /// <summary>
        /// _output2Name変更通知プロパティ
        /// </summary>
        private string _output2Name = string.Empty;
        public string Output2Name
        {
            get { return _output2Name; }
            set { SetProperty(ref _output2Name, value); }
        }

        /// <summary>
        /// Output1で表示できるOutputSourceCropの一覧
        /// </summary>
        private ObservableCollection<ObservableOutputSourceCrop> _output1OutputSourceCropList = new ObservableCollection<ObservableOutputSourceCrop>();
        /// <summary>
        /// Replaced by a new collection on each update rather than edited in place, so bindings see
        /// a property change every time.
        /// </summary>
        public ObservableCollection<ObservableOutputSourceCrop> Output1OutputSourceCropList
        {
            get { return _output1OutputSourceCropList; }
            set { SetProperty(ref _output1OutputSourceCropList, value); }
        }

        /// <summary>
        /// Output2で表示できるOutputSourceCropの一覧
        /// </summary>
        private ObservableCollection<ObservableOutputSourceCrop> _output2OutputSourceCropList = new ObservableCollection<ObservableOutputSourceCrop>();
        public ObservableCollection<ObservableOutputSourceCrop> Output2OutputSourceCropList
        {
            get { return _output2OutputSourceCropList; }
            set { SetProperty(ref _output2OutputSourceCropList, value); }
        }

        /// <summary>
        /// Output1で表示しているOutputSourceCrop
        /// </summary>
        private OutputSourceCrop _currentOutput1OutputSourceCrop;
        /// <summary>
        /// Set to OutputSourceCrop.None when the camera reports no current source for output 1.
        /// </summary>
        public OutputSourceCrop CurrentOutput1OutputSourceCrop
        {
            get { return _currentOutput1OutputSourceCrop; }
            set { SetProperty(ref _currentOutput1OutputSourceCrop, value); }
        }

        /// <summary>
        /// Output2で表示しているOutputSourceCrop
        /// </summary>
        private OutputSourceCrop _currentOutput2OutputSourceCrop;
        public OutputSourceCrop CurrentOutput2OutputSourceCrop
        {
            get { return _currentOutput2OutputSourceCrop; }
            set { SetProperty(ref _currentOutput2OutputSourceCrop, value); }
        }

        /// <summary>
        /// _canCropScaleCurrentValueChange変更通知フラグ
        /// </summary>
        private bool _canCropScaleCurrentValueChange;
        /// <summary>
        /// Gates all three slider commands through ObservesProperty; ClearSliderCrop sets it false,
        /// which disables them.
        /// </summary>
        public bool CanCropScaleCurrentValueChange
        {
            get { return _canCropScaleCurrentValueChange; }
            set 
            { 
                SetProperty(ref _canCropScaleCurrentValueChange, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// _scaleCurrentDisplayValue変更通知プロパティ
        /// </summary>
        private string _cropScaleCurrentDisplayValue;
        /// <summary>
        /// Formatted with one decimal place, for example 2.0, and emptied by ClearSliderCrop.
        /// </summary>
        public string CropScaleCurrentDisplayValue
        {
            get { return _cropScaleCurrentDisplayValue; }
            set { SetProperty(ref _cropScaleCurrentDisplayValue, value); }
        }

        /// <summary>
        /// _scaleMinDisplayValue変更通知プロパティ
        /// </summary>
        private string _cropScaleMinDisplayValue;
        public string CropScaleMinDisplayValue
        {
            get { return _cropScaleMinDisplayValue; }
            set { SetProperty(ref _cropScaleMinDisplayValue, value); }
        }

        /// <summary>
        /// _scaleMaxDisplayValue変更通知プロパティ
        /// </summary>
        private string _cropScaleMaxDisplayValue;
        public string CropScaleMaxDisplayValue
        {
            get { return _cropScaleMaxDisplayValue; }
            set { SetProperty(ref _cropScaleMaxDisplayValue, value); }
        }

        /// <summary>
        /// _scale現在値変更通知プロパティ
        /// </summary>
        private double _cropScaleCurrentValue;
        /// <summary>
        /// Kept between CropScaleMinValue and CropScaleMaxValue by UpdateSliderCrop; this is the
        /// value the changing action sends as Scale.
        /// </summary>
        public double CropScaleCurrentValue
        {
            get { return _cropScaleCurrentValue; }
            set { SetProperty(ref _cropScaleCurrentValue, value); }
        }

        /// <summary>
        /// _scale最小値変更通知プロパティ
        /// </summary>
        private double _cropScaleMinValue;
        public double CropScaleMinValue
        {
            get { return _cropScaleMinValue; }
            set { SetProperty(ref _cropScaleMinValue, value); }
        }

        /// <summary>
        /// _scale最大値変更通知プロパティ
        /// </summary>
        private double _cropScaleMaxValue;
        public double CropScaleMaxValue
        {
            get { return _cropScaleMaxValue; }
            set { SetProperty(ref _cropScaleMaxValue, value); }
        }

        /// <summary>
        /// スライダーを操作したかどうかのフラグ
        /// </summary>
        private bool _startMoveMouseSlider;

        /// <summary>
        /// スライダーを動かしたあとCropSliderValueChangingActionを送信しているかどうかのフラグ
        /// </summary>
        private bool _afterSendCropSliderValueChangingAction;

        /// <summary>
        /// TargetCropコマンド
        /// </summary>
        private DelegateCommand<string> _onTargetCropButtonClicked;
        /// <summary>
        /// TargetCrop変更コマンド
        /// </summary>
        public DelegateCommand<string> OnTargetCropButtonClicked
        {
            get
            {
                // Created lazily on first read and reused afterward; the string parameter must be
                // "1" or "2" to have any effect.
                if (_onTargetCropButtonClicked == null)
                {
                    _onTargetCropButtonClicked = new DelegateCommand<string>(value => ChangeTargetCrop(value));
                }
                return _onTargetCropButtonClicked;
            }
        }

        /// <summary>
        /// IsVisibleCropコマンド
        /// </summary>
        private DelegateCommand<string> _onIsVisibleCropChanged;
        /// <summary>
        /// IsVisibleCrop変更コマンド
        /// </summary>
        public DelegateCommand<string> OnIsVisibleCropChanged
        {
            get
            {
                if (_onIsVisibleCropChanged == null)
                {
                    // The parameter only picks the crop; the visibility sent comes from
                    // IsVisibleCropOnSelected1 or IsVisibleCropOnSelected2.
                    _onIsVisibleCropChanged = new DelegateCommand<string>(value => ChangeIsVisibleCrop(value));
                }
                return _onIsVisibleCropChanged;
            }
        }

        /// <summary>
        /// スライダーを動かしたらコマンド
        /// </summary>
        private DelegateCommand _onStartMouseMoveSlider;
        public DelegateCommand OnStartMouseMoveSlider
        {
            get 
            { 
                if (_onStartMouseMoveSlider == null)
                {
                    // Can execute only while the slider is editable; ObservesProperty makes Prism
                    // re-query CanExecute whenever CanCropScaleCurrentValueChange raises
                    // PropertyChanged.
                    _onStartMouseMoveSlider = new DelegateCommand(() => StartMoveMouseSlider(), () => CanCropScaleCurrentValueChange)
                        .ObservesProperty(() => CanCropScaleCurrentValueChange);
                }
                return _onStartMouseMoveSlider;
            }
        }

        /// <summary>
        /// Cropスライダー値変更コマンド
        /// </summary>
        private DelegateCommand<double?> _onCropScaleCurrentValueChanged;
        public DelegateCommand<double?> OnCropScaleCurrentValueChanged
        {
            get 
            { 
                if (_onCropScaleCurrentValueChanged == null)
                {
                    // Receives the slider's final value as a nullable double; the canExecute
                    // lambda ignores the parameter and checks only the editable flag.
                    _onCropScaleCurrentValueChanged = new DelegateCommand<double?>(value => ChangeCropScaleValue(value), _ => CanCropScaleCurrentValueChange)
                        .ObservesProperty(() => CanCropScaleCurrentValueChange);
                }
                return _onCropScaleCurrentValueChanged;
            }
        }

        /// <summary>
        /// Cropスライダー値変更中コマンド
        /// </summary>
        private DelegateCommand _onCropScaleCurrentValueChanging;
        public DelegateCommand OnCropScaleCurrentValueChanging
        {
            get 
            { 
                if (_onCropScaleCurrentValueChanging == null)
                {
                    // Fired for intermediate slider values; it dispatches only after
                    // OnStartMouseMoveSlider has run.
                    _onCropScaleCurrentValueChanging = new DelegateCommand(() => ChangingCropScaleValue(), () => CanCropScaleCurrentValueChange)
                        .ObservesProperty(() => CanCropScaleCurrentValueChange);
                }
                return _onCropScaleCurrentValueChanging;
            }
        }

        /// <summary>
        /// Output1出力先変更コマンド
        /// </summary>
        private DelegateCommand<OutputSourceCrop?> _onOutput1SelectionChanged;
        public DelegateCommand<OutputSourceCrop?> OnOutput1SelectionChanged
        {
            get 
            { 
                if (_onOutput1SelectionChanged == null)
                {
                    // The output number 1 is fixed in the closure; the command is enabled only
                    // while CanUseOutput1 is true.
                    _onOutput1SelectionChanged = new DelegateCommand<OutputSourceCrop?>(value => ChangeOutput(1, value), _ => CanUseOutput1)
                       .ObservesProperty(() => CanUseOutput1);
                }
                return _onOutput1SelectionChanged;
            }
        }

        /// <summary>
        /// Output2出力先変更コマンド
        /// </summary>
        private DelegateCommand<OutputSourceCrop?> _onOutput2SelectionChanged;
        public DelegateCommand<OutputSourceCrop?> OnOutput2SelectionChanged
        {
            get 
            { 
                if (_onOutput2SelectionChanged == null)
                {
                    // Same as output 1, with number 2 in the closure and CanUseOutput2 gating
                    // execution.
                    _onOutput2SelectionChanged = new DelegateCommand<OutputSourceCrop?>(value => ChangeOutput(2, value), _ => CanUseOutput2)
                       .ObservesProperty(() => CanUseOutput2);
                }
                return _onOutput2SelectionChanged;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="store">ストア</param>
        public CameraOperationCropViewModel(IStore<State> store)
        {
            // The store must be assigned before subscribing, since both handlers call
            // _store.GetState.
            _store = store;

            // DistinctUntilChanged compares anonymous wrappers, whose equality defers to the
            // ApplicationState member, so StateChanged runs only when that member differs from the
            // previous emission.
            _store
                .DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => StateChanged());

            // The same filter on InformationState routes camera-information changes to
            // InfoStateChanged.
            _store
               .DistinctUntilChanged(state => new { state.InformationState })
               .Subscribe(_ => InfoStateChanged());

            // Fills every control from the current state once at construction, without waiting for
            // a notification.
            UpdateControl();
        }

        /// <summary>
        /// targetCrop変更
        /// </summary>
        /// <param name="cropNumber">OutputCropValue</param>
        private void ChangeTargetCrop(string cropNumber)
        {
            // Single throws unless exactly one group is selected; the command acts only when
            // exactly one camera in that group is marked for control and has a MAC address.
            var doesControlCameraList = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).ToList();
            if (doesControlCameraList.Count() == 1)
            {
                var target = doesControlCameraList.First();
                if (target.MacAddress is not null)
                {
                    // int.Parse throws on a non-numeric parameter; numbers other than 1 or 2 fall
                    // through without dispatching.
                    if (int.Parse(cropNumber) == 1)
                    {
                        // The other crop toggle is unchecked locally right away, so the two target
                        // toggles stay mutually exclusive until the store echoes the selection
                        // back through UpdateTargetCrop.
                        IsCheckedTargetCrop2 = false;
                        _store.Dispatch(new TargetCropButtonClickedAction() { MacAddress = target.MacAddress, SelectedTargetCrop = TargetCrop.Crop1 });
                    }
                    else if (int.Parse(cropNumber) == 2)
                    {
                        IsCheckedTargetCrop1 = false;
                        _store.Dispatch(new TargetCropButtonClickedAction() { MacAddress = target.MacAddress, SelectedTargetCrop = TargetCrop.Crop2 });
                    }
                }
            }
        }

        /// <summary>
        /// IsVisibleCrop変更
        /// </summary>
        /// <param name="cropNumber">CropNumber</param>
        private void ChangeIsVisibleCrop(string cropNumber)
        {
            var doesControlCameraList = _store.GetState().ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).ToList();
            if (doesControlCameraList.Count() == 1)
            {
                var target = doesControlCameraList.First();
                if (target.MacAddress is not null)
                {
                    if (int.Parse(cropNumber) == 1)
                    {
                        // Nothing changes locally here; IsVisible carries the property's value at
                        // the moment the command runs, so the toggled value must already be
                        // written to IsVisibleCropOnSelected1 before invocation.
                        _store.Dispatch(
                            new VisibleCropButtonClickedAction()
                            {
                                MacAddress = target.MacAddress, 
                                SelectedTargetCrop = TargetCrop.Crop1, 
                                IsVisible = IsVisibleCropOnSelected1
                            });
                    }
                    else if (int.Parse(cropNumber) == 2)
                    {
                        _store.Dispatch(
                            new VisibleCropButtonClickedAction() 
                            { 
                                MacAddress = target.MacAddress, 
                                SelectedTargetCrop = TargetCrop.Crop2,
                                IsVisible = IsVisibleCropOnSelected2
                            });
                    }
                }
            }
        }

        /// <summary>
        /// OutputSourceCrop変更
        /// </summary>
        /// <param name="outputNumber">出力番号</param>
        /// <param name="selectedOutputSourceCrop">フォーカス中のOutputSourceCrop</param>
        private void ChangeOutput(int outputNumber, OutputSourceCrop? selectedOutputSourceCrop)
        {
            // Null and None selections are ignored, so clearing the selection in the view
            // dispatches nothing; any other value goes to the store with its output number.
            if (selectedOutputSourceCrop != null && selectedOutputSourceCrop != OutputSourceCrop.None)
            {
                _store.Dispatch(new OutputSourceCropButtonClickedAction()
                {
                    OutputNumber = outputNumber,
                    SelectedOutputSourceCrop = selectedOutputSourceCrop.Value
                });
            }
        }

        /// <summary>
        /// 全体Stateが変わったらUIを更新
        /// </summary>
        private void StateChanged()
        {
            var state = _store.GetState().ApplicationState;
            // Only these four slices trigger a rebuild; other ApplicationState changes pass
            // DistinctUntilChanged but are filtered out here.
            if (state.GroupList.IsChanged || state.CameraList.IsChanged || state.CropOperationList.IsChanged || state.CurrentCropSizeChangeOperation.IsChanged)
            {
                UpdateControl();
            }
        }

        /// <summary>
        /// 情報Stateが変わったらUIを更新
        /// </summary>
        private void InfoStateChanged()
        {
            var state = _store.GetState();
            // Uses the same camera rule as UpdateControl, but when it fails nothing is cleared
            // here, whereas UpdateControl clears every control.
            var doesControlCameraList = state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).ToList();
            if (doesControlCameraList.Count() == 1)
            {
                var target = doesControlCameraList.First();
                var targetCameraState = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == target.MacAddress)?.State;
                if (target.MacAddress is not null && state.InformationState.CameraInformationTable.TryGetValue(target.MacAddress, out var info))
                {
                    // A rebuild needs the camera to have an information entry, be Connectable, and
                    // have one of five information slices flagged as changed.
                    if (targetCameraState == CameraState.Connectable)
                    {
                        if (info.OutputDestinationList.IsChanged || info.OutputSourceCropSelectableItemsList.IsChanged || info.CurrentOutputSourceCropList.IsChanged || info.CropList.IsChanged || info.ColorbarMode.IsChanged)
                        {
                            UpdateControl();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// コントロールを更新する
        /// </summary>
        private void UpdateControl()
        {
            // One snapshot of the whole state is read so every step below sees consistent data.
            var state = _store.GetState();
            var doesControlCameraList = state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).ToList();
            if (doesControlCameraList.Count() == 1)
            {
                var target = doesControlCameraList.First();
                // SingleOrDefault yields a null State when the camera list has no entry for the
                // MAC address, which then fails the Connectable check.
                var targetCameraState = state.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == target.MacAddress)?.State;
                if (target.MacAddress is not null && state.InformationState.CameraInformationTable.TryGetValue(target.MacAddress, out var info))
                {
                    if (targetCameraState == CameraState.Connectable)
                    {
                        // Crop controls are usable only when the dependency list rates the Crop
                        // function as Enable for this camera's information.
                        CanControl = InformationViewDependencyList.Instance.CheckDependency(info, ViewDependencyFunction.Crop) == CanUseStatus.Enable;

                        if (CanControl)
                        {
                            // OutputCropを更新
                            UpdateCropOutput(info);

                            // FirstOrDefault takes the first crop operation for this MAC address,
                            // or null when none exists.
                            var cropOperation = state.ApplicationState.CropOperationList.Entity.FirstOrDefault(c => c.MacAddress == target.MacAddress);
                            // CanSelectAnyOutputCrop reads the Output lists rebuilt by
                            // UpdateCropOutput above, so that call must come first. When no output
                            // can show a crop, every crop control is cleared, even if a crop
                            // operation exists.
                            if (cropOperation == null || !CanSelectAnyOutputCrop())
                            {
                                // Output names and lists from UpdateCropOutput are kept in this
                                // branch; only crop toggles, visibility and the slider are reset.
                                ClearCanUseCrop();
                                ClearTargetCrop();
                                ClearIsVisibleCrop();
                                ClearSliderCrop();
                                UpdateEnabledCrop();
                                return;
                            }

                            // Cropを更新
                            UpdateCanUseCrop(cropOperation);
                            // UpdateSliderCrop reads the checked and visible flags set by these
                            // two calls, so both must run before the slider branch.
                            UpdateTargetCrop(cropOperation);
                            UpdateIsVisibleCrop(cropOperation);
                            // A pending size change updates only the current value and its text,
                            // leaving min and max from the last full slider update; otherwise the
                            // whole range is recomputed from the crop list.
                            if (state.ApplicationState.CurrentCropSizeChangeOperation.IsChanged)
                            {
                                UpdateSliderValue(state.ApplicationState.CurrentCropSizeChangeOperation.Entity);
                            }
                            else
                            {
                                UpdateSliderCrop(info.CropList.Entity);
                            }
                            // Runs last because it reads CanUseTargetCrop1/2 and
                            // IsVisibleCropOnSelected1/2 as set above.
                            UpdateEnabledCrop();
                        }
                        else
                        {
                            // CanControl is already false here, so only the controls need
                            // clearing.
                            ClearControl();
                        }
                        return;
                    }
                }
            }
            // Reached when there is not exactly one controlled camera, its MAC address is null, it
            // has no information entry, or it is not Connectable.
            CanControl = false;
            ClearControl();
        }

        /// <summary>
        /// 出力先OutputSourceCrop一覧を更新
        /// </summary>
        /// <param name="outputSourceCropSelectableItemsList"></param>
        private void UpdateOutputSourceCropList(Dictionary<int, List<OutputSourceCrop>> outputSourceCropSelectableItemsList)
        {
            // Both lists come from the same dictionary, keyed by output number.
            Output1OutputSourceCropList = GetOutputSourceCropList(1, outputSourceCropSelectableItemsList);
            Output2OutputSourceCropList = GetOutputSourceCropList(2, outputSourceCropSelectableItemsList);
        }

        /// <summary>
        /// OutputNumberに応じたOutputSourceCrop一覧を作成
        /// </summary>
        /// <param name="outputNumber">出力番号</param>
        /// <param name="outputSourceCropSelectableItemsList">OutputSourceCrop一覧</param>
        /// <returns></returns>
        private ObservableCollection<ObservableOutputSourceCrop> GetOutputSourceCropList(int outputNumber, Dictionary<int, List<OutputSourceCrop>> outputSourceCropSelectableItemsList)
        {
            var outputSourceCropList = new ObservableCollection<ObservableOutputSourceCrop>();
            // A missing output number yields an empty collection, which CanSelectOutputCrop treats
            // as nothing selectable.
            if (outputSourceCropSelectableItemsList.TryGetValue(outputNumber, out var selectableItems))
            {
                foreach (var item in selectableItems)
                {
                    // Each entry pairs the enum value with its localized label; values without a
                    // mapping get an empty label.
                    outputSourceCropList.Add(new ObservableOutputSourceCrop()
                    {
                        Value = item,
                        DisplayString = ConvertOutputSourceCropToDisplayString(item)
                    });
                }
            }
            return outputSourceCropList;
        }

        /// <summary>
        /// TargetCropが変更可能かを更新
        /// </summary>
        /// <param name="op">操作</param>
        private void UpdateCanUseCrop(CropOperation op)
        {
            // Copies the store's per-crop usability; these setters also refresh CanUseTargetCrop
            // and IsEnabledIcon.
            CanUseTargetCrop1 = op.CanUseCrop1;
            CanUseTargetCrop2 = op.CanUseCrop2;
        }

        /// <summary>
        /// TargetCropState→スライダ連動ボタン状態を更新
        /// </summary>
        /// <param name="op"></param>
        private void UpdateTargetCrop(CropOperation op)
        {
            // At most one toggle ends up checked; any selection other than Crop1 or Crop2 unchecks
            // both.
            var (isChecked1, isChecked2) = op.SelectedTargetCrop switch
            {
                TargetCrop.Crop1 => (true, false),
                TargetCrop.Crop2 => (false, true),
                _ => (false, false),
            };
            IsCheckedTargetCrop1 = isChecked1;
            IsCheckedTargetCrop2 = isChecked2;
        }

        /// <summary>
        /// IsVisibleCropState→スライダ連動ボタン状態を更新
        /// </summary>
        /// <param name="op"></param>
        private void UpdateIsVisibleCrop(CropOperation op)
        {
            // Mirrors the store's visibility flags; UpdateEnabledCrop must run afterward to
            // refresh toggle enablement.
            IsVisibleCropOnSelected1 = op.IsVisibleCrop1;
            IsVisibleCropOnSelected2 = op.IsVisibleCrop2;
        }

        /// <summary>
        /// 操作可能かどうかを更新
        /// </summary>
        private void UpdateEnabledCrop()
        {
            // Each crop has three states. If it is unusable, both toggles are disabled; if usable
            // but hidden, only the visibility toggle is enabled; if usable and visible, both are
            // enabled. Example: CanUseTargetCrop1 true and IsVisibleCropOnSelected1 false give
            // IsEnabledTargetCrop1 false and IsEnabledVisibleToggleTargetCrop1 true.
            if (!CanUseTargetCrop1)
            {
                IsEnabledTargetCrop1 = false;
                IsEnabledVisibleToggleTargetCrop1 = false;
            }
            else if (!IsVisibleCropOnSelected1)
            {
                IsEnabledTargetCrop1 = false;
                IsEnabledVisibleToggleTargetCrop1 = true;
            }
            else
            {
                IsEnabledTargetCrop1 = true;
                IsEnabledVisibleToggleTargetCrop1 = true;
            }

            // Crop 2 follows the same three-state rule, independently of crop 1.
            if (!CanUseTargetCrop2)
            {
                IsEnabledTargetCrop2 = false;
                IsEnabledVisibleToggleTargetCrop2 = false;
            }
            else if (!IsVisibleCropOnSelected2)
            {
                IsEnabledTargetCrop2 = false;
                IsEnabledVisibleToggleTargetCrop2 = true;
            }
            else
            {
                IsEnabledTargetCrop2 = true;
                IsEnabledVisibleToggleTargetCrop2 = true;
            }
        }

        /// <summary>
        /// Cropスライダーを更新
        /// </summary>
        /// <param name="cropList">現在のCrop設定</param>
        private void UpdateSliderCrop(Dictionary<int, Crop> cropList)
        {
            int cropNumber;
            bool canUseSelectedTargetCrop;
            bool isVisibleCropOnSelected;

            // Crop 1 wins when both are checked, matching GetCurrentTargetCrop; with neither
            // checked the slider is cleared.
            if (IsCheckedTargetCrop1)
            {
                cropNumber = 1;
                canUseSelectedTargetCrop = CanUseTargetCrop1;
                isVisibleCropOnSelected = IsVisibleCropOnSelected1;
            }
            else if (IsCheckedTargetCrop2)
            {
                cropNumber = 2;
                canUseSelectedTargetCrop = CanUseTargetCrop2;
                isVisibleCropOnSelected = IsVisibleCropOnSelected2;
            }
            else
            {
                ClearSliderCrop();
                return;
            }

            // A selected crop that is unusable or hidden also gets a cleared, disabled slider.
            if (!canUseSelectedTargetCrop || !isVisibleCropOnSelected)
            {
                ClearSliderCrop();
                return;
            }

            if (cropList.TryGetValue(cropNumber, out var crop))
            {
                // A fixed crop cannot be scaled, so its slider is cleared; only an unfixed crop
                // enables the slider.
                if (crop.IsFixed)
                {
                    ClearSliderCrop();
                    return;
                }
                else
                {
                    CanCropScaleCurrentValueChange = !crop.IsFixed;
                }
                
                // Scales are width ratios against WidthMax, so min is 1.0 for any nonzero WidthMax
                // and narrower crops give larger values. Example: WidthMax 3840, Width 1920,
                // WidthMin 960 give min 1.0, current 2.0, max 4.0.
                var min = (double)crop.WidthMax / crop.WidthMax;
                // The double cast makes each division floating-point, so 3840 over 2560 gives 1.5
                // rather than 1.
                var current = (double)crop.WidthMax / crop.Width;
                var max = (double)crop.WidthMax / crop.WidthMin;

                CropScaleMinValue = min;
                CropScaleMaxValue = max;
                CropScaleCurrentValue = current;

                // The 0.0 format keeps one decimal place using the current culture's separator, so
                // 1.96 shows as 2.0.
                CropScaleMinDisplayValue = string.Format("{0:0.0}", min);
                CropScaleMaxDisplayValue = string.Format("{0:0.0}", max);
                CropScaleCurrentDisplayValue = string.Format("{0:0.0}", current);
            }
            else
            {
                // Having no crop entry for the selected number also leaves the slider cleared.
                ClearSliderCrop();
            }
        }

        /// <summary>
        /// value変更でスライダーの値を更新
        /// </summary>
        private void UpdateSliderValue(double value)
        {
            // Only the current value and its text change; min, max and the editable flag keep
            // their previous values.
            CropScaleCurrentValue = value;
            UpdateCropScaleDisplayValue();
        }

        /// <summary>
        /// スライダーを動かしたらコマンドの処理
        /// </summary>
        private void StartMoveMouseSlider()
        {
            // スライダーを動かしたらフラグが立つ
            _startMoveMouseSlider = true;
            // 値が変更されたらこれまでの動作完了とみなす
            _afterSendCropSliderValueChangingAction = false;
        }

        /// <summary>
        /// Cropスライダー値変更コマンド
        /// </summary>
        /// <param name="value"></param>
        private void ChangeCropScaleValue(double? value)
        {
            // The final value is sent only if at least one changing action went out since the last
            // slider start, so a press that never dispatched an intermediate value sends nothing.
            // Dispatching reads value.Value, so that path needs a non-null parameter.
            var targetCrop = GetCurrentTargetCrop();
            if (_afterSendCropSliderValueChangingAction && targetCrop != TargetCrop.None)
            {
                // 直前の変更操作が終わったら最終値の変更アクションを送信する
                _store.Dispatch(new CropSliderValueChangedAction() { SelectedTargetCrop = targetCrop, Scale = value.Value });
                _afterSendCropSliderValueChangingAction = false;
            }
            // Cleared on every call, so later changing notifications stop dispatching until the
            // next start command.
            _startMoveMouseSlider = false;
        }

        /// <summary>
        /// Cropスライダー値変更途中コマンド
        /// </summary>
        private void ChangingCropScaleValue()
        {
            // The text tracks every intermediate value even when nothing is dispatched, such as
            // changes made without a preceding start command.
            UpdateCropScaleDisplayValue();
            if (_startMoveMouseSlider)
            {
                // マウスが押されているとき変更途中の値の変更アクションを送信する
                DispatchCropSliderValueChangingAction();
            }
        }

        /// <summary>
        /// Cropのスケールの途中変更アクションを送信
        /// </summary>
        private void DispatchCropSliderValueChangingAction()
        {
            var targetCrop = GetCurrentTargetCrop();
            // When no crop is checked nothing is sent and the flag stays unset, so the matching
            // final action is skipped as well.
            if (targetCrop != TargetCrop.None)
            {
                // 途中の値を要求しておき、動作が完了したかどうかのフラグを立てる
                _store.Dispatch(new CropSliderValueChangingAction() { SelectedTargetCrop = targetCrop, Scale = CropScaleCurrentValue });
                // This flag is what lets ChangeCropScaleValue send the final value;
                // StartMoveMouseSlider and ChangeCropScaleValue reset it.
                _afterSendCropSliderValueChangingAction = true;
            }
        }

        /// <summary>
        /// Cropのスケールの表示用文字列を更新
        /// </summary>
        private void UpdateCropScaleDisplayValue()
        {
            // Uses the same 0.0 format as UpdateSliderCrop, so intermediate and recomputed values
            // read alike.
            CropScaleCurrentDisplayValue = string.Format("{0:0.0}", CropScaleCurrentValue);
        }

        /// <summary>
        /// OutputCrop表示を更新
        /// </summary>
        /// <param name="info">情報</param>
        private void UpdateCropOutput(CameraInformation info)
        {
            // Destination entries are keyed by output number 1 and 2; a missing key blanks that
            // output's name and disables it.
            if (info.OutputDestinationList.Entity.TryGetValue(1, out var dest1))
            {
                Output1Name = ConvertOutputDestinationToString(dest1);
                CanUseOutput1 = true;
            }
            else
            {
                Output1Name = string.Empty;
                CanUseOutput1 = false;
            }
            if (info.OutputDestinationList.Entity.TryGetValue(2, out var dest2))
            {
                Output2Name = ConvertOutputDestinationToString(dest2);
                CanUseOutput2 = true;
            }
            else
            {
                Output2Name = string.Empty;
                CanUseOutput2 = false;
            }

            // The lists must be rebuilt before CanSelectOutputCrop below, which reads them.
            UpdateOutputSourceCropList(info.OutputSourceCropSelectableItemsList.Entity);

            if (info.CurrentOutputSourceCropList.Entity.TryGetValue(1, out var source1))
            {
                CurrentOutput1OutputSourceCrop = source1;
            }
            else
            {
                CurrentOutput1OutputSourceCrop = OutputSourceCrop.None;
            }
            // Narrowing applies only to an output that exists; one offering only Overview or
            // nothing becomes unusable. Example: an output 1 list of [Overview] gives false, and
            // [Overview, Crop1] gives true.
            if (CanUseOutput1)
            {
                CanUseOutput1 = CanSelectOutputCrop(1);
            }

            if (info.CurrentOutputSourceCropList.Entity.TryGetValue(2, out var source2))
            {
                CurrentOutput2OutputSourceCrop = source2;
            }
            else
            {
                CurrentOutput2OutputSourceCrop = OutputSourceCrop.None;
            }
            if (CanUseOutput2)
            {
                CanUseOutput2 = CanSelectOutputCrop(2);
            }

        }

        /// <summary>
        /// 出力先Cropに何か出力できるかどうか
        /// </summary>
        /// <param name="outputNumber"></param>
        /// <returns></returns>
        private bool CanSelectOutputCrop(int outputNumber)
        {
            // Overviewしか選べないときは無効にする
            static bool GetCanSelect(ObservableCollection<ObservableOutputSourceCrop> outputList)
            {
                // An empty list means nothing can be shown on this output.
                if (outputList.Count == 0)
                {
                    return false;
                }
                return !(outputList.Count == 1 && outputList.First().Value == OutputSourceCrop.Overview);
            }

            // Output numbers other than 1 or 2 return false.
            bool canSelect = false;
            if (outputNumber == 1)
            {
                canSelect = GetCanSelect(Output1OutputSourceCropList);
            }else if (outputNumber == 2)
            {
                canSelect = GetCanSelect(Output2OutputSourceCropList);
            }
            return canSelect;
        }

        /// <summary>
        /// 出力先Cropに何か出力できるかどうか
        /// </summary>
        /// <returns></returns>
        private bool CanSelectAnyOutputCrop()
        {
            // Short-circuits, so output 2 is checked only when output 1 has nothing selectable.
            return CanSelectOutputCrop(1) || CanSelectOutputCrop(2);
        }

        /// <summary>
        /// 全体をクリア
        /// </summary>
        private void ClearControl()
        {
            // Unlike the partial reset in UpdateControl, this also clears output names and current
            // sources. UpdateEnabledCrop then disables all four toggles, because both crops become
            // unusable.
            ClearCanUseCrop();
            ClearTargetCrop();
            ClearIsVisibleCrop();
            ClearCropOutput();
            ClearSliderCrop();
            UpdateEnabledCrop();
        }

        /// <summary>
        /// CropOperationをクリア
        /// </summary>
        private void ClearCanUseCrop()
        {
            // Both setters also refresh CanUseTargetCrop and IsEnabledIcon.
            CanUseTargetCrop1 = false;
            CanUseTargetCrop2 = false;
        }

        /// <summary>
        /// TargetCropをクリア
        /// </summary>
        private void ClearTargetCrop()
        {
            IsCheckedTargetCrop1 = false;
            IsCheckedTargetCrop2 = false;
        }

        /// <summary>
        /// IsVisibleCropをクリア
        /// </summary>
        private void ClearIsVisibleCrop()
        {
            IsVisibleCropOnSelected1 = false;
            IsVisibleCropOnSelected2 = false;
        }

        /// <summary>
        /// cropスライダーをクリア
        /// </summary>
        private void ClearSliderCrop()
        {
            // Setting this false first disables the slider commands before the range values are
            // zeroed.
            CanCropScaleCurrentValueChange = false;
            CropScaleMinValue = 0;
            CropScaleMaxValue = 0;
            CropScaleCurrentValue = 0;
            CropScaleMinDisplayValue = string.Empty;
            CropScaleMaxDisplayValue = string.Empty;
            CropScaleCurrentDisplayValue = string.Empty;
        }


        /// <summary>
        /// OutputSourceCropをクリア
        /// </summary>
        private void ClearCropOutput()
        {
            // The output lists are left as they are; only names, usability and current sources are
            // reset.
            Output1Name = string.Empty;
            CanUseOutput1 = false;
            CurrentOutput1OutputSourceCrop = OutputSourceCrop.None;

            Output2Name = string.Empty;
            CanUseOutput2 = false;
            CurrentOutput2OutputSourceCrop = OutputSourceCrop.None;
        }

        /// <summary>
        /// 現在のTargetCropを取得する
        /// </summary>
        /// <returns></returns>
        private TargetCrop GetCurrentTargetCrop()
        {
            // Crop 1 takes precedence when both are checked; None means the slider handlers send
            // no actions.
            if (IsCheckedTargetCrop1)
            {
                return TargetCrop.Crop1;
            }
            else if (IsCheckedTargetCrop2)
            {
                return TargetCrop.Crop2;
            }
            else
            {
                return TargetCrop.None;
            }
        }

        /// <summary>
        /// OutputDestinationから表示に使う文字列への変換
        /// </summary>
        /// <param name="destination">Output出力先</param>
        /// <returns>変換した文字列</returns>
        private string ConvertOutputDestinationToString(OutputDestination destination)
        {
            // Each known destination gets a leading space before its localized label; None and any
            // unlisted value give an empty string.
            return destination switch
            {
                OutputDestination.SDI12G => " " + Resources.sdi12g,
                OutputDestination.SDI3G => " " + Resources.sdi3g,
                OutputDestination.SDI3G_HDMI => " " + Resources.hdmiSdi3g,
                OutputDestination.SDI6G_HDMI => " " + Resources.hdmiSdi6g,
                OutputDestination.HDMI => " " + Resources.hdmi,
                OutputDestination.None => string.Empty,
                _ => string.Empty,
            };
        }

        /// <summary>
        /// OutputSourceCropから表示に使う文字列への変換
        /// </summary>
        /// <param name="input">OutputSourceCrop</param>
        /// <returns>変換した文字列</returns>
        private string ConvertOutputSourceCropToDisplayString(OutputSourceCrop input)
        {
            // Labels come from the project's resources, so they follow the UI culture; unlisted
            // values give an empty string.
            return input switch
            {
                OutputSourceCrop.Overview => Resources.overview,
                OutputSourceCrop.Crop1 => Resources.crop1,
                OutputSourceCrop.Crop2 => Resources.crop2,
                _ => string.Empty,
            };
        }
    }
}
