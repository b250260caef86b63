/*
 * Keeps the crop controls of the Addon tab in step with a Redux store and turns user actions on
 * those controls into dispatched actions. The constructor subscribes to the ApplicationState and
 * InformationState slices. After checking change flags, both handlers pass control to
 * UpdateControl. UpdateControl rebuilds every bound property from the current state, for the one
 * camera marked for control in the selected group. User input arrives through Prism commands that
 * read the same state and dispatch target-crop, visibility, output-source and slider actions; most
 * of the view then changes only when the resulting state comes back through the subscriptions.
 * Several setters raise notifications for derived properties, and the slider commands share two
 * private flags that order press, drag and release.
 */
using MultiCameraController.Actions;
using MultiCameraController.Dependency;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using Redux;
using System;
using Group = MultiCameraController.Models.States.Group;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Addonタブの切り出し画面のViewModel
    /// </summary>
    public class CameraOperationAddonCropViewModel : BindableBase
    {
        /// <summary>
        /// Source of every value shown here and sink for every action; each handler reads it afresh
        /// with GetState instead of using the subscription payload.
        /// </summary>
        private readonly IStore<State> _store;
        
        public CameraOperationAddonCropViewModel(IStore<State> store)
        {
            this._store = store;
            // DistinctUntilChanged compares the anonymous wrappers with their generated Equals,
            // which compares the wrapped ApplicationState values, so a notification passes only
            // when the slice differs from the previous one; StateChanged then filters further on
            // IsChanged flags.
            this._store.DistinctUntilChanged(state => new { state.ApplicationState }).Subscribe(_ => StateChanged());
            // Same filtering for the InformationState slice; InfoStateChanged narrows it further
            // to the controlling camera.
            this._store.DistinctUntilChanged(state => new { state.InformationState }).Subscribe(_ => InfoStateChanged());
            // Runs once at construction so the controls reflect the state that already exists
            // before any notification is handled.
            UpdateControl();
        }
        
        #region Properties
        
        /// <summary>
        /// Gate for the whole crop panel, written only by UpdateControl; its setter also raises
        /// IsEnabledIcon because that getter reads it.
        /// </summary>
        private bool _canControl;
        /// <summary>
        /// 操作可否のフラグ
        /// </summary>
        public bool CanControl
        {
            get { return this._canControl; }
            set
            {
                SetProperty(ref this._canControl, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// アイコンの有効状態
        /// </summary>   
        public bool IsEnabledIcon
        {
            // Example: with CanControl true and only CanUseOutput2 true the icon is enabled; with
            // CanControl false it is disabled whatever the other flags say. Every setter of a flag
            // read here raises IsEnabledIcon, so the binding refreshes.
            get { return CanControl && (CanUseOutput1 || CanUseOutput2 || CanUseTargetCrop || CanCropScaleCurrentValueChange); }
        }

        /// <summary>
        /// ターゲットクロップ変更可否
        /// </summary>
        public bool CanUseTargetCrop
        {
            // Computed with no backing field; the setters of CanUseTargetCrop1 and
            // CanUseTargetCrop2 raise its change notification.
            get { return CanUseTargetCrop1 || CanUseTargetCrop2; }
        }       
        /// <summary>
        /// Copied from CropOperation.CanUseCrop1 or cleared to false; UpdateEnabledCrop reads it to
        /// enable the Crop1 buttons, and UpdateSliderCrop reads it to decide whether the slider may
        /// follow Crop1.
        /// </summary>
        private bool _canUseTargetCrop1;
        /// <summary>
        /// Crop1のOn/Off変更可否フラグ
        /// </summary>
        public bool CanUseTargetCrop1
        {
            get { return this._canUseTargetCrop1; }
            set
            {
                SetProperty(ref this._canUseTargetCrop1, value);
                RaisePropertyChanged(nameof(CanUseTargetCrop));
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }
        /// <summary>
        /// Crop2 counterpart of the flag above, fed from CropOperation.CanUseCrop2.
        /// </summary>
        private bool _canUseTargetCrop2;
        /// <summary>
        /// Crop2のOn/Off変更可否フラグ
        /// </summary>
        public bool CanUseTargetCrop2
        {
            get { return this._canUseTargetCrop2; }
            set
            {
                SetProperty(ref this._canUseTargetCrop2, value);
                RaisePropertyChanged(nameof(CanUseTargetCrop));
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// Checked state of the Crop1 button; GetCurrentTargetCrop and UpdateSliderCrop read it to
        /// choose which crop the slider addresses, with Crop1 taking precedence over Crop2.
        /// </summary>
        private bool _isCheckedTargetCrop1;
        /// <summary>
        /// Crop1ボタンのOn/Off
        /// </summary>
        public bool IsCheckedTargetCrop1
        {
            get { return this._isCheckedTargetCrop1; }
            set { SetProperty(ref this._isCheckedTargetCrop1, value); }
        }

        /// <summary>
        /// Crop2 counterpart; ChangeTargetCrop clears it locally when Crop1 is clicked.
        /// </summary>
        private bool _isCheckedTargetCrop2;
        /// <summary>
        /// Crop2ボタンのOn/Off
        /// </summary>   
        public bool IsCheckedTargetCrop2
        {
            get { return this._isCheckedTargetCrop2; }
            set { SetProperty(ref this._isCheckedTargetCrop2, value); }
        }

        /// <summary>
        /// Mirrors CropOperation.IsVisibleCrop1. ChangeIsVisibleCrop sends its current value as the
        /// requested visibility, and UpdateEnabledCrop disables the Crop1 target button while it is
        /// false.
        /// </summary>
        private bool _isVisibleCropOnSelected1;
        /// <summary>
        /// Crop1の表示状態
        /// </summary>
        public bool IsVisibleCropOnSelected1
        {
            get { return this._isVisibleCropOnSelected1; }
            set { SetProperty(ref this._isVisibleCropOnSelected1, value); }
        }

        /// <summary>
        /// Crop2 counterpart, fed from CropOperation.IsVisibleCrop2.
        /// </summary>
        private bool _isVisibleCropOnSelected2;
        /// <summary>
        /// Crop2の表示状態
        /// </summary>
        public bool IsVisibleCropOnSelected2
        {
            get { return this._isVisibleCropOnSelected2; }
            set { SetProperty(ref this._isVisibleCropOnSelected2, value); }
        }

        /// <summary>
        /// Written only by UpdateEnabledCrop: true just when Crop1 is both usable and visible.
        /// </summary>
        private bool _isEnabledTargetCrop1;
        /// <summary>
        /// Crop1切替変更可否フラグ
        /// </summary>
        public bool IsEnabledTargetCrop1    
        {
            get { return this._isEnabledTargetCrop1; }
            set { SetProperty(ref this._isEnabledTargetCrop1, value); }
        }

        private bool _isEnabledTargetCrop2;
        /// <summary>
        /// Crop2切替変更可否フラグ
        /// </summary>
        public bool IsEnabledTargetCrop2
        {
            get { return this._isEnabledTargetCrop2; }
            set { SetProperty(ref this._isEnabledTargetCrop2, value); }
        }

        /// <summary>
        /// Written only by UpdateEnabledCrop: true whenever Crop1 is usable, also while it is
        /// hidden, so the hidden crop can still be toggled back on.
        /// </summary>
        private bool _isEnabledVisibleToggleTargetCrop1;
        /// <summary>
        /// Crop1表示切替変更可否フラグ
        /// </summary>
        public bool IsEnabledVisibleToggleTargetCrop1
        {
            get { return this._isEnabledVisibleToggleTargetCrop1; }
            set { SetProperty(ref this._isEnabledVisibleToggleTargetCrop1, value); }
        }

        private bool _isEnabledVisibleToggleTargetCrop2;
        /// <summary>
        /// Crop2表示切替変更可否フラグ
        /// </summary>
        public bool IsEnabledVisibleToggleTargetCrop2
        {
            get { return this._isEnabledVisibleToggleTargetCrop2; }
            set { SetProperty(ref this._isEnabledVisibleToggleTargetCrop2, value); }
        }

        /// <summary>
        /// Set true when OUTPUT1 has a destination, then narrowed by CanSelectOutputCrop in
        /// UpdateCropOutput; the CanExecute of OnOutput1SelectionChanged follows it.
        /// </summary>
        private bool _canUseOutput1;
        /// <summary>
        /// Output1出力先切り替え可能状態か
        /// </summary>
        public bool CanUseOutput1
        {
            get { return this._canUseOutput1; }
            set
            {
                SetProperty(ref this._canUseOutput1, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        private bool _canUseOutput2;
        /// <summary>
        /// Output2出力先切り替え可能状態か
        /// </summary>
        public bool CanUseOutput2
        {
            get { return this._canUseOutput2; }
            set
            {
                SetProperty(ref this._canUseOutput2, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// Display text from ConvertOutputDestinationToString; empty when OUTPUT1 has no
        /// destination or the panel is cleared.
        /// </summary>
        private string _output1Name = string.Empty;
        /// <summary>
        /// Output1の出力フォーマット
        /// </summary>
        public string Output1Name
        {
            get { return this._output1Name; }
            set { SetProperty(ref this._output1Name, value); }
        }

        private string _output2Name = string.Empty;
        /// <summary>
        /// Output2の出力フォーマット
        /// </summary>
        public string Output2Name
        {
            get { return this._output2Name; }
            set { SetProperty(ref this._output2Name, value); }
        }

        /// <summary>
        /// Replaced with a new collection on each UpdateOutputSourceCropList call instead of being
        /// edited in place, so the setter's notification rebinds the list; CanSelectOutputCrop
        /// counts its items.
        /// </summary>
        private ObservableCollection<ObservableOutputSourceCrop> _output1OutputSourceCropList = new ObservableCollection<ObservableOutputSourceCrop>();
        /// <summary>
        /// Output1出力クロップ変更選択肢
        /// </summary>
        public ObservableCollection<ObservableOutputSourceCrop> Output1OutputSourceCropList
        {
            get { return this._output1OutputSourceCropList; }
            set { SetProperty(ref this._output1OutputSourceCropList, value); }
        }

        private ObservableCollection<ObservableOutputSourceCrop> _output2OutputSourceCropList = new ObservableCollection<ObservableOutputSourceCrop>();
        /// <summary>
        /// Output2出力クロップ変更選択肢
        /// </summary>
        public ObservableCollection<ObservableOutputSourceCrop> Output2OutputSourceCropList
        {
            get { return this._output2OutputSourceCropList; }
            set { SetProperty(ref this._output2OutputSourceCropList, value); }
        }

        /// <summary>
        /// Set by UpdateCropOutput from the camera's current output source, or
        /// OutputSourceCrop.None when no entry exists for OUTPUT1.
        /// </summary>
        private OutputSourceCrop _currentOutput1OutputSourceCrop;
        /// <summary>
        /// Output1出力クロップの現在地
        /// </summary>
        public OutputSourceCrop CurrentOutput1OutputSourceCrop
        {
            get { return this._currentOutput1OutputSourceCrop; }
            set { SetProperty(ref this._currentOutput1OutputSourceCrop, value); }
        }
        
        private OutputSourceCrop _currentOutput2OutputSourceCrop;
        /// <summary>
        /// Output2出力クロップの現在地
        /// </summary>
        public OutputSourceCrop CurrentOutput2OutputSourceCrop
        {
            get { return this._currentOutput2OutputSourceCrop; }
            set { SetProperty(ref this._currentOutput2OutputSourceCrop, value); }
        }

        /// <summary>
        /// Set true only in UpdateSliderCrop, for a targeted crop that is usable, visible and not
        /// fixed; ClearSliderCrop resets it. The three slider commands observe it for CanExecute,
        /// and its setter refreshes IsEnabledIcon.
        /// </summary>
        private bool _canCropScaleCurrentValueChange;
        /// <summary>
        /// クロップレンジフォーカスの操作可能フラグ
        /// </summary>
        public bool CanCropScaleCurrentValueChange
        {
            get { return this._canCropScaleCurrentValueChange; }
            set
            {
                SetProperty(ref this._canCropScaleCurrentValueChange, value);
                RaisePropertyChanged(nameof(IsEnabledIcon));
            }
        }

        /// <summary>
        /// Text forms of the slider values use one decimal place; they become empty strings when
        /// the slider is cleared.
        /// </summary>
        private string _cropScaleCurrentDisplayValue;
        /// <summary>
        /// クロップレンジフォーカスの表示用スケール現在地
        /// </summary>
        public string CropScaleCurrentDisplayValue
        {
            get { return this._cropScaleCurrentDisplayValue; }
            set { SetProperty(ref this._cropScaleCurrentDisplayValue, value); }
        }

        private string _cropScaleMinDisplayValue;
        /// <summary>
        /// クロップレンジフォーカスの表示用スケール最小値
        /// </summary>
        public string CropScaleMinDisplayValue
        {
            get { return this._cropScaleMinDisplayValue; }
            set { SetProperty(ref this._cropScaleMinDisplayValue, value); }
        }

        private string _cropScaleMaxDisplayValue;
        /// <summary>
        /// クロップレンジフォーカスの表示用スケール最大値
        /// </summary>
        public string CropScaleMaxDisplayValue
        {
            get { return this._cropScaleMaxDisplayValue; }
            set { SetProperty(ref this._cropScaleMaxDisplayValue, value); }
        }

        /// <summary>
        /// Magnification WidthMax / Width of the targeted crop, or a value pushed through
        /// CurrentCropSizeChangeOperation; DispatchCropSliderValueChangingAction reads it while
        /// dragging.
        /// </summary>
        private double _cropScaleCurrentValue;
        /// <summary>
        /// クロップスケールの現在地
        /// </summary>
        public double CropScaleCurrentValue
        {
            get { return this._cropScaleCurrentValue; }
            set { SetProperty(ref this._cropScaleCurrentValue, value); }
        }

        /// <summary>
        /// 1.0 whenever UpdateSliderCrop sets it with a nonzero WidthMax, since that value is
        /// divided by itself; 0 after clearing.
        /// </summary>
        private double _cropScaleMinValue;
        /// <summary>
        /// クロップスケールの最小値
        /// </summary>
        public double CropScaleMinValue
        {
            get { return this._cropScaleMinValue; }
            set { SetProperty(ref this._cropScaleMinValue, value); }
        }

        /// <summary>
        /// WidthMax / WidthMin, the largest magnification the crop allows; for example 3840 / 960 =
        /// 4.0.
        /// </summary>
        private double _cropScaleMaxValue;
        /// <summary>
        /// クロップスケールの最大値
        /// </summary>
        public double CropScaleMaxValue
        {
            get { return this._cropScaleMaxValue; }
            set { SetProperty(ref this._cropScaleMaxValue, value); }
        }

        #endregion

        #region Commands
        
        /// <summary>
        /// Created lazily on first access and then cached. The string parameter is the crop number
        /// that ChangeTargetCrop parses, and no CanExecute predicate is supplied.
        /// </summary>
        private DelegateCommand<string> _onTargetCropButtonClicked;
        /// <summary>
        /// TargetCropボタン押し
        /// </summary>
        public DelegateCommand<string> OnTargetCropButtonClicked =>
            _onTargetCropButtonClicked ?? (_onTargetCropButtonClicked = new DelegateCommand<string>(value =>
            {
                ChangeTargetCrop(value);
            }));
        
        /// <summary>
        /// Same lazy pattern. The parameter only selects Crop1 or Crop2; the visibility to send is
        /// read from the matching IsVisibleCropOnSelected property, not passed in.
        /// </summary>
        private DelegateCommand<string> _onIsVisibleCropChanged;
        /// <summary>
        /// IsVisibleCropボタン押し
        /// </summary>
        public DelegateCommand<string> OnIsVisibleCropChanged =>
            _onIsVisibleCropChanged ?? (_onIsVisibleCropChanged = new DelegateCommand<string>(value =>
            {
                ChangeIsVisibleCrop(value);
            }));
        
        /// <summary>
        /// Marks the start of a drag. ObservesProperty makes Prism re-query CanExecute whenever
        /// CanCropScaleCurrentValueChange changes, so the three slider commands switch off together
        /// when the slider is cleared.
        /// </summary>
        private DelegateCommand _onStartMouseMoveSlider;
        /// <summary>
        /// マウスボタンが押された(スライダー開始)
        /// </summary>
        public DelegateCommand OnStartMouseMoveSlider =>
            _onStartMouseMoveSlider ?? (_onStartMouseMoveSlider = new DelegateCommand(() =>
                {
                    StartMoveMouseSlider();
                }, 
                () => CanCropScaleCurrentValueChange)
            .ObservesProperty(() => CanCropScaleCurrentValueChange));

        /// <summary>
        /// Runs on release with the slider value. ChangeCropScaleValue unwraps it with .Value
        /// whenever a changing action has been sent, so the view must pass a non-null value in that
        /// case.
        /// </summary>
        private DelegateCommand<double?> _onCropScaleCurrentValueChanged;
        /// <summary>
        /// スライダー操作終了(マウスボタンが離された)
        /// </summary>
        public DelegateCommand<double?> OnCropScaleCurrentValueChanged =>
            _onCropScaleCurrentValueChanged ?? (_onCropScaleCurrentValueChanged = new DelegateCommand<double?>(
                value =>
                {
                    ChangeCropScaleValue(value);
                }, 
                _ => CanCropScaleCurrentValueChange)
            .ObservesProperty(() => CanCropScaleCurrentValueChange));

        /// <summary>
        /// Runs repeatedly while the value moves and carries no parameter; the scale that is
        /// dispatched is read from CropScaleCurrentValue.
        /// </summary>
        private DelegateCommand _onCropScaleCurrentValueChanging;
        /// <summary>
        /// スライダー操作中
        /// </summary>
        public DelegateCommand OnCropScaleCurrentValueChanging =>
            _onCropScaleCurrentValueChanging ?? (_onCropScaleCurrentValueChanging = new DelegateCommand(
                () =>
                {
                    ChangingCropScaleValue();
                }, 
                () => CanCropScaleCurrentValueChange)
            .ObservesProperty(() => CanCropScaleCurrentValueChange));

        /// <summary>
        /// The parameter is the chosen OutputSourceCrop; CanExecute mirrors CanUseOutput1, and
        /// ObservesProperty keeps it current.
        /// </summary>
        private DelegateCommand<OutputSourceCrop?> _onOutput1SelectionChanged;
        /// <summary>
        /// Output1の選択肢が変更になったら呼ばれる
        /// </summary>
        public DelegateCommand<OutputSourceCrop?> OnOutput1SelectionChanged =>
            _onOutput1SelectionChanged ?? (_onOutput1SelectionChanged = new DelegateCommand<OutputSourceCrop?>(
                value =>
                {
                    ChangeOutput(1, value);
                }, 
                _ => CanUseOutput1)
            .ObservesProperty(() => CanUseOutput1));

        /// <summary>
        /// OUTPUT2 counterpart, passing 2 as the output number.
        /// </summary>
        private DelegateCommand<OutputSourceCrop?> _onOutput2SelectionChanged;
        /// <summary>
        /// Output2の選択肢が変更になったら呼ばれる
        /// </summary>
        public DelegateCommand<OutputSourceCrop?> OnOutput2SelectionChanged =>
            _onOutput2SelectionChanged ?? (_onOutput2SelectionChanged = new DelegateCommand<OutputSourceCrop?>(
                value =>
                {
                    ChangeOutput(2, value);
                }, 
                _ => CanUseOutput2)
            .ObservesProperty(() => CanUseOutput2));

        #endregion
        
        /// <summary>
        /// ターゲットクロップ設定要求
        /// </summary>
        /// <param name="cropNumber">設定対象のクロップ番号</param>
        private void ChangeTargetCrop(string cropNumber)
        {
            // Single throws unless exactly one group is selected, so this handler requires that;
            // cameras with DoesControl set are the operation targets.
            List<GroupCamera> controlTarget = _store.GetState().ApplicationState.GroupList.Entity
                .Single(g => g.IsSelected).GroupCameraList
                .Where(c => c.DoesControl).ToList();
            // Only a single control target is addressed; with zero or several cameras marked, the
            // click is ignored and nothing is dispatched.
            if (controlTarget.Count() == 1)
            {
                GroupCamera target = controlTarget.First();
                if (target.MacAddress != null)
                {
                    // int.Parse throws on a non-numeric parameter; numbers other than 1 and 2 fall
                    // through and do nothing.
                    if (int.Parse(cropNumber) == 1)
                    {
                        // The other crop is unchecked locally before dispatch, so the two buttons
                        // behave as a radio pair at once. The checked crop itself comes back
                        // through the store and UpdateTargetCrop.
                        this.IsCheckedTargetCrop2 = false;
                        _store.Dispatch(new TargetCropButtonClickedAction
                            {MacAddress = target.MacAddress, SelectedTargetCrop = TargetCrop.Crop1});
                    }
                    else if (int.Parse(cropNumber) == 2)
                    {
                        // Mirror of the Crop1 branch: Crop1 is unchecked locally before Crop2 is
                        // requested.
                        this.IsCheckedTargetCrop1 = false;                    
                        _store.Dispatch(new TargetCropButtonClickedAction
                        {MacAddress = target.MacAddress, SelectedTargetCrop = TargetCrop.Crop2});
                    }
                }
            }
        }

        /// <summary>
        /// クロップの表示・非表示要求
        /// </summary>
        /// <param name="cropNumber">設定対象のクロップ番号</param>
        private void ChangeIsVisibleCrop(string cropNumber)
        {
            // Same target resolution as ChangeTargetCrop: exactly one selected group and exactly
            // one controlling camera with a MAC address.
            List<GroupCamera> controlTarget = _store.GetState().ApplicationState.GroupList.Entity
                .Single(g => g.IsSelected).GroupCameraList
                .Where(c => c.DoesControl).ToList();
            if (controlTarget.Count() == 1)
            {
                GroupCamera target = controlTarget.First();
                if (target.MacAddress != null)
                {
                    if (int.Parse(cropNumber) == 1)
                    {
                        // The visibility sent is whatever IsVisibleCropOnSelected1 holds when the
                        // command runs; the store's answer later overwrites it through
                        // UpdateIsVisibleCrop.
                        _store.Dispatch(new VisibleCropButtonClickedAction
                        {MacAddress = target.MacAddress, SelectedTargetCrop = TargetCrop.Crop1, IsVisible = IsVisibleCropOnSelected1});
                    }
                    else if (int.Parse(cropNumber) == 2)
                    {
                        _store.Dispatch(new VisibleCropButtonClickedAction
                        {MacAddress = target.MacAddress, SelectedTargetCrop = TargetCrop.Crop2, IsVisible = IsVisibleCropOnSelected2});                    
                    }
                }
            }
        }
        
        /// <summary>
        /// 出力クロップ設定要求
        /// </summary>
        /// <param name="outputNumber">Output番号</param>
        /// <param name="selectedOutputSourceCrop">変更対象OutputSourceCrop</param>
        private void ChangeOutput(int outputNumber, OutputSourceCrop? selectedOutputSourceCrop)
        {
            // A null or None choice is dropped, so a cleared selection never produces an action;
            // the output number travels in the action, so one action type serves both outputs.
            if (selectedOutputSourceCrop != null && selectedOutputSourceCrop != OutputSourceCrop.None)
            {
                _store.Dispatch(new OutputSourceCropButtonClickedAction
                {OutputNumber = outputNumber, SelectedOutputSourceCrop = selectedOutputSourceCrop.Value});
            }
        }

        /// <summary>
        /// Stateの変更通知受信
        /// </summary>
        private void StateChanged()
        {
            // Only these four ApplicationState members trigger a redraw; a change elsewhere in the
            // slice passes DistinctUntilChanged but is ignored here.
            ApplicationState app = _store.GetState().ApplicationState;
            if (app.GroupList.IsChanged || app.CameraList.IsChanged ||
                app.CropOperationList.IsChanged || app.CurrentCropSizeChangeOperation.IsChanged)
            {
                UpdateControl();
            }
        }

        /// <summary>
        /// InformationStateの変更通知受信
        /// </summary>
        private void InfoStateChanged()
        {
            // Redraws only for the single controlling camera, only while it is Connectable, and
            // only when one of five of its information entries has IsChanged set; information
            // changes for other cameras are ignored.
            State state = this._store.GetState();
            List<GroupCamera> controlTarget = state.ApplicationState.GroupList.Entity
                .Single(g => g.IsSelected).GroupCameraList
                .Where(c => c.DoesControl).ToList();
            if (controlTarget.Count() == 1)
            {
                GroupCamera target = controlTarget.First();
                // SingleOrDefault gives null when the MAC address is not in CameraList, and ?.
                // turns that into a null CameraState, which fails the Connectable test below.
                CameraState? cameraState = state.ApplicationState.CameraList.Entity
                    .SingleOrDefault(c => c.MacAddress == target.MacAddress)?.State;
                if (target.MacAddress != null &&
                    state.InformationState.CameraInformationTable.TryGetValue(target.MacAddress, out var info))
                {
                    if (cameraState == CameraState.Connectable)
                    {
                        if (info.OutputDestinationList.IsChanged || info.OutputSourceCropSelectableItemsList.IsChanged || 
                            info.CurrentOutputSourceCropList.IsChanged || info.CropList.IsChanged || info.ColorbarMode.IsChanged)
                        {
                            UpdateControl();
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// 全ての画面を意図通りに描画するためのコントロール類一括更新処理
        /// </summary>
        private void UpdateControl()
        {
            // Rebuilds every bound property from one state snapshot. If there is no single
            // controlling camera, no information entry, or the camera is not Connectable,
            // CanControl is set false and ClearControl runs. A Connectable camera whose Crop
            // dependency is not Enable is cleared the same way. Otherwise the outputs are
            // refreshed, and the crop buttons and slider are filled or cleared.
            State state = this._store.GetState();
            List<GroupCamera> controlTarget = state.ApplicationState.GroupList.Entity
                .Single(g => g.IsSelected).GroupCameraList
                .Where(c => c.DoesControl).ToList();
            if (controlTarget.Count() == 1)
            {
                GroupCamera target = controlTarget.First();
                CameraState? cameraState = state.ApplicationState.CameraList.Entity
                    .SingleOrDefault(c => c.MacAddress == target.MacAddress)?.State;
                if (target.MacAddress != null &&
                    state.InformationState.CameraInformationTable.TryGetValue(target.MacAddress, out var info))
                {
                    if (cameraState == CameraState.Connectable)
                    {
                        // CheckDependency decides from the camera information whether the Crop
                        // function is usable; any result other than CanUseStatus.Enable leaves the
                        // panel disabled and cleared.
                        this.CanControl = InformationViewDependencyList.Instance.CheckDependency(info,
                            ViewDependencyFunction.Crop) == CanUseStatus.Enable;
                        
                        if (this.CanControl)
                        {
                            // This must run before CanSelectAnyOutputCrop because that check reads
                            // the output choice lists filled here.
                            UpdateCropOutput(info);
                            
                            // The crop operation entry is matched to the camera by MAC address;
                            // FirstOrDefault takes the first match, or null when there is none.
                            CropOperation? op = state.ApplicationState.CropOperationList.Entity
                                .FirstOrDefault(c => c.MacAddress == target.MacAddress);
                            // With no operation entry, or when neither output offers more than an
                            // Overview choice, the crop buttons and slider are cleared. Unlike
                            // ClearControl, this path keeps the output section that
                            // UpdateCropOutput has just filled.
                            if (op == null || !CanSelectAnyOutputCrop())
                            {
                                ClearCanUseCrop();
                                ClearTargetCrop();
                                ClearIsVisibleCrop();
                                ClearSliderCrop();
                                UpdateEnabledCrop();
                                return;
                            }
                            
                            // UpdateCanUseCrop and UpdateIsVisibleCrop must precede
                            // UpdateSliderCrop and UpdateEnabledCrop, which read the flags they
                            // set.
                            UpdateCanUseCrop(op);
                            UpdateTargetCrop(op);
                            UpdateIsVisibleCrop(op);
                            // While a size change is being reported, only the current slider value
                            // and its text are replaced, and min, max and the enable flag keep
                            // their earlier values; otherwise the whole slider is rebuilt from the
                            // crop widths.
                            if (state.ApplicationState.CurrentCropSizeChangeOperation.IsChanged)
                            {
                                UpdateSliderValue(state.ApplicationState.CurrentCropSizeChangeOperation.Entity);
                            }
                            else
                            {
                                UpdateSliderCrop(info.CropList.Entity);
                            }

                            UpdateEnabledCrop();
                            return;
                        }
                        
                        ClearControl();
                        return;
                    }
                }                    
                // Reached when the target has no MAC address, has no information entry, or is not
                // Connectable.
                this.CanControl = false;
                ClearControl();
                return;
            }
            // Reached when zero or several cameras are marked for control.
            this.CanControl = false;
            ClearControl();
        }

        /// <summary>
        /// OUTPUTSDI/HDMI 出力先 毎の切り出し出力を更新する
        /// </summary>
        private void UpdateOutputSourceCropList(
            Dictionary<int, List<OutputSourceCrop>> outputSourceCropSelectableItemsList)
        {
            // Both lists are built from the same dictionary, keyed by output number; an output
            // missing from it gets an empty list.
            Output1OutputSourceCropList = GetOutputSourceCropList(1, outputSourceCropSelectableItemsList);
            Output2OutputSourceCropList = GetOutputSourceCropList(2, outputSourceCropSelectableItemsList);
        }

        /// <summary>
        /// OUTPUT_SDI/HDMI 出力先 毎の切り出し出力を選択肢表示用に変換する
        /// </summary>
        /// <param name="outputNumber">Output番号</param>
        private ObservableCollection<ObservableOutputSourceCrop> GetOutputSourceCropList(int outputNumber, Dictionary<int, List<OutputSourceCrop>> outputSourceCropSelectableItemsList)
        {
            ObservableCollection<ObservableOutputSourceCrop> outputSourceCropList = new();
            // Example: {1: [Overview, Crop1]} gives output 1 two entries with resource texts and
            // output 2 none, so CanSelectOutputCrop later returns true for 1 and false for 2.
            if (outputSourceCropSelectableItemsList.TryGetValue(outputNumber, out var outputList))
            {
                foreach (OutputSourceCrop output in outputList)
                {
                    outputSourceCropList.Add(new ObservableOutputSourceCrop()
                    {Value = output, DisplayString = ConvertOutputSourceCropToDisplayString(output)});
                }
            }

            return outputSourceCropList;
        }

        /// <summary>
        /// ターゲットクロップ切り替え可否更新
        /// </summary>
        private void UpdateCanUseCrop(CropOperation op)
        {
            // Each setter raises CanUseTargetCrop and IsEnabledIcon, so the icon follows the
            // operation's flags.
            this.CanUseTargetCrop1 = op.CanUseCrop1;
            this.CanUseTargetCrop2 = op.CanUseCrop2;
        }

        /// <summary>
        /// ターゲットクロップの切り替え更新
        /// </summary>
        private void UpdateTargetCrop(CropOperation op)
        {
            // SelectedTargetCrop fully decides the pair: at most one button ends up checked, and
            // any other value, such as None, unchecks both.
            if (op.SelectedTargetCrop == TargetCrop.Crop1)
            {
                (this.IsCheckedTargetCrop1, this.IsCheckedTargetCrop2) = (true, false);
            }
            else if (op.SelectedTargetCrop == TargetCrop.Crop2)
            {
                (this.IsCheckedTargetCrop1, this.IsCheckedTargetCrop2) = (false, true);
            }
            else
            {
                (this.IsCheckedTargetCrop1, this.IsCheckedTargetCrop2) = (false, false);
            }
        }

        /// <summary>
        /// 表示クロップ更新
        /// </summary>
        private void UpdateIsVisibleCrop(CropOperation op)
        {
            // Copied straight from the operation; UpdateSliderCrop and UpdateEnabledCrop read them
            // later in the same pass.
            this.IsVisibleCropOnSelected1 = op.IsVisibleCrop1;
            this.IsVisibleCropOnSelected2 = op.IsVisibleCrop2;
        }
        
        /// <summary>
        /// コントロール操作可否更新
        /// </summary>
        private void UpdateEnabledCrop()
        {
            // Each crop maps to one of three states. Not usable disables both of its buttons;
            // usable but hidden enables only the visibility toggle; usable and visible enables
            // both.
            if (CanUseTargetCrop1 == false)
            {
                this.IsEnabledTargetCrop1 = false;
                this.IsEnabledVisibleToggleTargetCrop1 = false;
            }
            else if(IsVisibleCropOnSelected1 == false)
            {
                this.IsEnabledTargetCrop1 = false;
                this.IsEnabledVisibleToggleTargetCrop1 = true;
            }
            else
            {
                this.IsEnabledTargetCrop1 = true;
                this.IsEnabledVisibleToggleTargetCrop1 = true;
            }

            // Crop2 follows the same three-way table, independently of Crop1.
            if (CanUseTargetCrop2 == false)
            {
                this.IsEnabledTargetCrop2 = false;
                this.IsEnabledVisibleToggleTargetCrop2 = false;
            }
            else if(IsVisibleCropOnSelected2 == false)
            {
                this.IsEnabledTargetCrop2 = false;
                this.IsEnabledVisibleToggleTargetCrop2 = true;
            }
            else
            {
                this.IsEnabledTargetCrop2 = true;
                this.IsEnabledVisibleToggleTargetCrop2 = true;
            }
        }

        /// <summary>
        /// クロップの最大最小と現在値をスライダーに設定
        /// </summary>
        /// <param name="cropList">クロップリスト</param>
        private void UpdateSliderCrop(Dictionary<int, Crop> cropList)
        {
            // These locals hold the checked crop's number and flags, so the later checks are
            // written once for both crops.
            int targetNumber;
            bool canUseCrop;
            bool isVisibleCrop;
            // This reads the check state, so UpdateTargetCrop must run before it. Crop1 wins if
            // both are checked. If neither is checked, the slider is cleared.
            if (this.IsCheckedTargetCrop1)
            {
                targetNumber = 1;
                canUseCrop = this.CanUseTargetCrop1;
                isVisibleCrop = this.IsVisibleCropOnSelected1;
            }
            else if (this.IsCheckedTargetCrop2)
            {
                targetNumber = 2;
                canUseCrop = this.CanUseTargetCrop2;
                isVisibleCrop = this.IsVisibleCropOnSelected2;
            }
            else
            {
                ClearSliderCrop();
                return;
            }

            // A crop that cannot be used or is hidden gets no slider, even when it is checked.
            if (canUseCrop == false || isVisibleCrop == false)
            {
                ClearSliderCrop();
                return;
            }

            // cropList is keyed by crop number, 1 or 2; a missing entry clears the slider.
            if (cropList.TryGetValue(targetNumber, out Crop crop))
            {
                // A fixed crop has no adjustable size, so the slider is cleared and disabled.
                if (crop.IsFixed)
                {
                    ClearSliderCrop();
                }
                else
                {
                    // Always true in this branch, because crop.IsFixed is false here.
                    this.CanCropScaleCurrentValueChange = ! crop.IsFixed;

                    // Each magnification is WidthMax divided by a width. Example: WidthMax 3840,
                    // Width 1920 and WidthMin 960 give min 1.0, current 2.0 and max 4.0, shown as
                    // "1.0", "2.0" and "4.0". The cast forces double division, so 3840 / 2560
                    // gives 1.5 instead of 1.
                    double minMagnification = (double)crop.WidthMax / crop.WidthMax;
                    double currentMagnification = (double)crop.WidthMax / crop.Width;
                    double maxMagnification = (double)crop.WidthMax / crop.WidthMin;

                    this.CropScaleMinValue = minMagnification;
                    this.CropScaleMaxValue = maxMagnification;
                    this.CropScaleCurrentValue = currentMagnification;
                    
                    // The 0.0 format rounds to one decimal place, so 1.48 is shown as "1.5";
                    // UpdateCropScaleDisplayValue uses the same format for later updates.
                    this.CropScaleMinDisplayValue = $"{ minMagnification :0.0}";
                    this.CropScaleMaxDisplayValue = $"{ maxMagnification :0.0}";
                    this.CropScaleCurrentDisplayValue = $"{ currentMagnification :0.0}";
                }
            }
            else
            {
                ClearSliderCrop();
            }
        }

        /// <summary>
        /// スライダー値のみ更新(通知で飛んできた値をそのまま採用)
        /// </summary>
        private void UpdateSliderValue(double value)
        {
            // The pushed value is used as it is, with no clamping to CropScaleMinValue or
            // CropScaleMaxValue.
            this.CropScaleCurrentValue = value;
            UpdateCropScaleDisplayValue();
        }

        /// <summary>
        /// Set on press and cleared on release; changing notifications dispatch actions only while
        /// it is true.
        /// </summary>
        private bool _startMoveMouseSlider;
        /// <summary>
        /// Records that a changing action has been dispatched in the current drag, and the release
        /// sends a changed action only when it is set. Sequence: press sets the start flag true and
        /// this one false; each move dispatches a changing action and sets this true; release
        /// dispatches the final value and resets both.
        /// </summary>
        private bool _afterSendCropSliderValueChangingAction;
        /// <summary>
        /// スライダー動作開始(マウスが押された)
        /// </summary>
        private void StartMoveMouseSlider()
        {
            // Resetting the second flag here keeps a leftover from an earlier drag from triggering
            // a changed action.
            this._startMoveMouseSlider = true;
            this._afterSendCropSliderValueChangingAction = false;
        }

        /// <summary>
        /// スライダーのスケール値を変更依頼
        /// </summary>
        private void ChangeCropScaleValue(double? value)
        {
            TargetCrop target = GetCurrentTargetCrop();
            // A press and release with no movement sends nothing, because no changing action was
            // dispatched; nothing is sent either when neither crop is checked.
            if (this._afterSendCropSliderValueChangingAction && target != TargetCrop.None)
            {
                this._store.Dispatch(new CropSliderValueChangedAction
                {
                    SelectedTargetCrop = target,
                    Scale = value.Value
                });
                this._afterSendCropSliderValueChangingAction = false;
            }
            // Cleared on every release, so later changing notifications without a new press only
            // refresh the text.
            this._startMoveMouseSlider = false;
        }

        /// <summary>
        /// スライダーのスケール値を変更中通知を受信
        /// </summary>
        private void ChangingCropScaleValue()
        {
            // The text is refreshed on every change, but actions reach the store only during a
            // drag that began with a press.
            UpdateCropScaleDisplayValue();
            if (this._startMoveMouseSlider)
            {
                DispatchCropSliderValueChangingAction();
            }
        }

        /// <summary>
        /// スケール値を変更中の通知を送信
        /// </summary>
        private void DispatchCropSliderValueChangingAction()
        {
            // Uses the checked crop, Crop1 first. With none checked nothing is dispatched and the
            // flag stays false, so the release stays silent too.
            TargetCrop target = GetCurrentTargetCrop();
            if (target != TargetCrop.None)
            {            
                this._store.Dispatch(new CropSliderValueChangingAction
                {
                    SelectedTargetCrop = target,
                    Scale = this.CropScaleCurrentValue
                });
                this._afterSendCropSliderValueChangingAction = true;
            }
        }

        /// <summary>
        /// スケール値の表示用文字列を更新
        /// </summary>
        private void UpdateCropScaleDisplayValue()
        {
            // Example: 2.26 becomes "2.3".
            this.CropScaleCurrentDisplayValue = $"{ CropScaleCurrentValue :0.0}";
        }

        /// <summary>
        /// SDI/HDMI出力先表示
        /// </summary>
        private void UpdateCropOutput(CameraInformation info)
        {
            // OutputDestinationList is keyed by output number; an output with no entry shows no
            // name and cannot be switched.
            if (info.OutputDestinationList.Entity.TryGetValue(1, out var output1))
            {
                this.Output1Name = ConvertOutputDestinationToString(output1);
                this.CanUseOutput1 = true;
            }
            else
            {
                this.Output1Name = string.Empty;
                this.CanUseOutput1 = false;
            }

            if (info.OutputDestinationList.Entity.TryGetValue(2, out var output2))
            {
                this.Output2Name = ConvertOutputDestinationToString(output2);
                this.CanUseOutput2 = true;
            }
            else
            {
                this.Output2Name = string.Empty;
                this.CanUseOutput2 = false;
            }

            // The lists must be rebuilt before the CanSelectOutputCrop checks below, which count
            // their items.
            UpdateOutputSourceCropList(info.OutputSourceCropSelectableItemsList.Entity);

            if (info.CurrentOutputSourceCropList.Entity.TryGetValue(1, out var currentOutput1OutputSourceCrop))
            {
                this.CurrentOutput1OutputSourceCrop = currentOutput1OutputSourceCrop;                
            }
            else
            {
                this.CurrentOutput1OutputSourceCrop = OutputSourceCrop.None;
            }

            // This can only narrow CanUseOutput1, never raise it: a destination must exist and the
            // list must offer a real choice. Example: a destination is present but the list is
            // [Overview], so the result is false.
            if (this.CanUseOutput1)
            {
                this.CanUseOutput1 = CanSelectOutputCrop(1);
            }
            
            if (info.CurrentOutputSourceCropList.Entity.TryGetValue(2, out var currentOutput2OutputSourceCrop))
            {
                this.CurrentOutput2OutputSourceCrop = currentOutput2OutputSourceCrop;
            }
            else
            {
                this.CurrentOutput2OutputSourceCrop = OutputSourceCrop.None;
            }

            // Same narrowing for OUTPUT2.
            if (this.CanUseOutput2)
            {
                this.CanUseOutput2 = CanSelectOutputCrop(2);
            }
        }

        /// <summary>
        /// 出力のOutputSourceCropが変更可能かチェック
        /// Overviewのみの時は選択肢がないので変更不可にする
        /// </summary>
        /// <param name="outputNumber">出力番号</param>
        private bool CanSelectOutputCrop(int outputNumber)
        {
            // An empty list, or a list whose only item is Overview, offers nothing to switch to;
            // any other list counts as selectable, including one holding only Crop1.
            bool GetCanSelect(ObservableCollection<ObservableOutputSourceCrop> outputList)
            {
                if (outputList.Count == 0)
                {
                    return false;
                }
                else if (outputList.Count == 1 && outputList.First().Value == OutputSourceCrop.Overview)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            
            // Output numbers other than 1 and 2 return false.
            bool canSelect = false;
            if (outputNumber == 1)
            {
                canSelect = GetCanSelect(this.Output1OutputSourceCropList);
            }
            else if(outputNumber == 2)
            {
                canSelect = GetCanSelect(this.Output2OutputSourceCropList);
            }

            return canSelect;
        }

        /// <summary>
        /// OUTPUT1/OUTPUT2のいずれかでOutputSourceCropを選択可能か
        /// </summary>
        private bool CanSelectAnyOutputCrop()
        {
            // UpdateControl uses this to decide whether the crop buttons and slider are filled at
            // all; it relies on the lists UpdateCropOutput has just rebuilt.
            return CanSelectOutputCrop(1) || CanSelectOutputCrop(2);
        }

        /// <summary>
        /// Addonタブのクロップ切り出しUIをクリア
        /// </summary>
        private void ClearControl()
        {
            // Resets the crop flags, outputs and slider. UpdateEnabledCrop must run last: it reads
            // the cleared flags and so disables all four crop buttons.
            ClearCanUseCrop();
            ClearTargetCrop();
            ClearIsVisibleCrop();
            ClearCropOutput();
            ClearSliderCrop();
            UpdateEnabledCrop();
        }
        
        /// <summary>
        /// ターゲットクロップの操作可否クリア
        /// </summary>
        private void ClearCanUseCrop()
        {
            this.CanUseTargetCrop1 = false;
            this.CanUseTargetCrop2 = false;
        }

        /// <summary>
        /// カメラのクロップ選択状態クリア
        /// </summary>
        private void ClearTargetCrop()
        {
            this.IsCheckedTargetCrop1 = false;
            this.IsCheckedTargetCrop2 = false;
        }

        /// <summary>
        /// クロップ表示状態クリア
        /// </summary>
        private void ClearIsVisibleCrop()
        {
            this.IsVisibleCropOnSelected1 = false;
            this.IsVisibleCropOnSelected2 = false;
        }

        /// <summary>
        /// スライダー表示をクリア
        /// </summary>
        private void ClearSliderCrop()
        {
            // Switching this off first also makes Prism re-query CanExecute of the slider commands
            // through ObservesProperty.
            this.CanCropScaleCurrentValueChange = false;
            this.CropScaleMinValue = 0;
            this.CropScaleMaxValue = 0;
            this.CropScaleCurrentValue = 0;
            this.CropScaleMinDisplayValue = string.Empty;
            this.CropScaleMaxDisplayValue = string.Empty;
            this.CropScaleCurrentDisplayValue = string.Empty;
        }

        /// <summary>
        /// クロップスイッチャ出力のSDI/HDMI表示をクリア
        /// </summary>
        private void ClearCropOutput()
        {
            // Setting CanUseOutput1 and CanUseOutput2 to false also disables both selection
            // commands through ObservesProperty, and drops them from IsEnabledIcon.
            this.Output1Name = string.Empty;
            this.CanUseOutput1 = false;
            this.CurrentOutput1OutputSourceCrop = OutputSourceCrop.None;
            this.Output2Name = string.Empty;
            this.CanUseOutput2 = false;
            this.CurrentOutput2OutputSourceCrop = OutputSourceCrop.None;
        }

        /// <summary>
        /// 現在のターゲットクロップを返却
        /// </summary>
        /// <returns>ターゲットクロップ</returns>
        private TargetCrop GetCurrentTargetCrop()
        {
            // Crop1 wins if both are checked; None leads the slider handlers to send nothing.
            if (this.IsCheckedTargetCrop1)
            {
                return TargetCrop.Crop1;
            }
            else if (this.IsCheckedTargetCrop2)
            {
                return TargetCrop.Crop2;
            }
            else
            {
                return TargetCrop.None;
            }
        }

        /// <summary>
        /// OutputDestinationを文字列に変換
        /// </summary>
        /// <param name="destination">変換対象のOutputDestination</param>
        /// <returns>UIに表示する文字列</returns>
        private string ConvertOutputDestinationToString(OutputDestination destination)
        {
            string display;
            switch (destination)
            {
                case OutputDestination.SDI12G:
                    // Resource texts get a leading space; None and any unlisted destination give
                    // an empty name.
                    display = ' ' + MultiCameraController.Properties.Resources.sdi12g;
                    break;

                case OutputDestination.SDI3G:
                    display = ' ' + MultiCameraController.Properties.Resources.sdi3g;
                    break;

                case OutputDestination.SDI3G_HDMI:
                    display = ' ' + MultiCameraController.Properties.Resources.hdmiSdi3g;
                    break;

                case OutputDestination.SDI6G_HDMI:
                    display = ' ' + MultiCameraController.Properties.Resources.hdmiSdi6g;
                    break;

                case OutputDestination.HDMI:
                    display = ' ' + MultiCameraController.Properties.Resources.hdmi;
                    break;

                case OutputDestination.None:
                    display = string.Empty;
                    break;

                default:
                    display = string.Empty;
                    break;
            }

            return display;
        }

        /// <summary>
        /// OutputSourceCropを変換する
        /// </summary>
        /// <param name="input">OutputSourceCrop</param>
        /// <returns>表示文字</returns>
        private string ConvertOutputSourceCropToDisplayString(OutputSourceCrop input)
        {
            string display;
            switch (input)
            {
                // Only Overview, Crop1 and Crop2 have texts; any other value, such as None, is
                // shown as an empty string.
                case OutputSourceCrop.Overview:
                    display = MultiCameraController.Properties.Resources.overview;
                    break;

                case OutputSourceCrop.Crop1:
                    display = MultiCameraController.Properties.Resources.crop1;
                    break;

                case OutputSourceCrop.Crop2:
                    display = MultiCameraController.Properties.Resources.crop2;
                    break;

                default:
                    display = string.Empty;
                    break;
            }

            return display;
        }
    }
}
