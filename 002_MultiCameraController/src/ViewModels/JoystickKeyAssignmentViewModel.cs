/*
 * Presents and edits the joystick key assignments of the control settings window and keeps them in
 * step with a Redux store. The constructor copies store values into bindable properties,
 * subscribes to store changes and to four window events, then dispatches an opening action. Each
 * ObservableFunctionJoystickKeyAssignment raises edit and focus events, the handlers pass them to
 * the current device type mode object, and each assignment that mode yields is dispatched back as
 * a change action. The mode object is replaced whenever SelectedDeviceType is set, so it must be
 * set before any assignment handler runs. Closing the window dispatches a closing action and
 * removes all five subscriptions.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels.JoystickKeyAssignment;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Subscriptions taken in the constructor stay live until OnDialogClosed, which is the only
    /// place in this class that releases them.
    /// </summary>
    public class JoystickKeyAssignmentViewModel : BindableBase
    {
        /// <summary>
        /// Values are read through GetState at the moment of use rather than cached, so each
        /// handler sees the latest state.
        /// </summary>
        private readonly IStore<State> _store;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDialogService _dialogService;
        private readonly SubscriptionToken _token;
        /// <summary>
        /// Store subscription that drives StateChanged; it is disposed at the end of
        /// OnDialogClosed.
        /// </summary>
        private readonly IDisposable _unsubscriber;

        #region 契約済みプロパティ

        /// <summary>
        /// Holds the editing rules for the selected device type; it is only replaced through the
        /// SelectedDeviceType setter, and every edit, focus and initialize path calls into it.
        /// </summary>
        private IJoystickKeyAssignmentDeviceTypeMode _deviceTypeMode;
        /// <summary>
        /// Replaced as a whole by Initialize; every element gets its event handlers attached in
        /// ToObservableAssignment.
        /// </summary>
        private ObservableCollection<ObservableFunctionJoystickKeyAssignment> _assignments;
        private bool _isButtonCameraControl;
        private JoystickKeyAssignmentDeviceType _selectedDeviceType;
        private bool _enabledDeviceType;
        private bool _isButtonCustom;
        private bool _enabledButtonCustom;
        private bool _enabledButtonInitialize;
        private System.Windows.Visibility _visibilityAssignments;
        /// <summary>
        /// Last raw joystick snapshot shown in the view; the four POV flags below are derived from
        /// it.
        /// </summary>
        private JoystickControllerState _rawJoystickControllerState;
        private bool _povUp;
        private bool _povDown;
        private bool _povLeft;
        private bool _povRight;

        #endregion

        #region 契約済みコマンド

        /// <summary>
        /// Commands are created lazily on first read and then reused, so the view always binds to
        /// the same instance.
        /// </summary>
        private DelegateCommand<bool?>? _onButtonCameraControlChanged;
        private DelegateCommand<JoystickKeyAssignmentDeviceType?>? _onDeviceTypeChanged;
        private DelegateCommand<bool?>? _onButtonCustomChanged;
        private DelegateCommand? _onInitializeButtonClicked;
        #endregion

        /// <summary>
        /// The order matters: the store subscription and Initialize run before the window events
        /// are subscribed, and the opening action is dispatched last.
        /// </summary>
        public JoystickKeyAssignmentViewModel(IStore<State> store
            , IDialogService dialogService
            , IEventAggregator eventAggregator)
        {
            _store = store;

            // The anonymous type compares its ApplicationState member with Equals, so StateChanged
            // runs only when ApplicationState differs from the previous emission, not on every
            // dispatch.
            _unsubscriber = _store
                .DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => { StateChanged(); });

            // Initialize sets SelectedDeviceType first, which creates _deviceTypeMode; the mode
            // must exist before any assignment event can reach the handlers.
            Initialize();

            _dialogService = dialogService;
            _eventAggregator = eventAggregator;

            // ダイアログ終了イベント
            _token = _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>()
                .Subscribe(OnDialogClosed);

            // エクスポートボタンクリックイベント
            _token = _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowExportClickedEvent>>()
                .Subscribe(OnExportClicked);

            // インポートボタンクリックイベント
            _token = _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowImportClickedEvent>>()
                .Subscribe(OnImportClicked);

            // タブ切り替え完了ポタンクリックイベント
            _token = _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowTabClickedEvent>>()
                .Subscribe(OnTabClicked);

            // Dispatched only after all handlers are attached, so any state change it causes
            // already reaches StateChanged.
            _store.Dispatch(new ControlSettingWindowOpeningAction());
        }

        public ObservableCollection<ObservableFunctionJoystickKeyAssignment> Assignments
        {
            get => _assignments;
            set => SetProperty(ref _assignments, value);
        }

        /// <summary>
        /// A new dictionary is built on every read. Its four keys are the same device types that
        /// CreateDeviceTypeMode maps to mode objects, and the values are localized display names.
        /// </summary>
        public Dictionary<JoystickKeyAssignmentDeviceType, string> DeviceTypeList => new()
        {
            { JoystickKeyAssignmentDeviceType.AutoDetection, Properties.Resources.autoDetection },
            { JoystickKeyAssignmentDeviceType.Type1, Properties.Resources.type1 },
            { JoystickKeyAssignmentDeviceType.Type2, Properties.Resources.type2 },
            { JoystickKeyAssignmentDeviceType.Type3, Properties.Resources.type3 },
        };

        #region コマンドプロパティ
        /// <summary>
        /// The canExecute delegate always returns true; a null argument reaches
        /// ChangeButtonCameraControl, which ignores it.
        /// </summary>
        public DelegateCommand<bool?> OnButtonCameraControlChanged =>
            _onButtonCameraControlChanged ?? (_onButtonCameraControlChanged = new DelegateCommand<bool?>(isCameraControl =>
            {
                ChangeButtonCameraControl(isCameraControl);

            }, _ =>
            {
                return true;
            }));
        /// <summary>
        /// A null device type is passed through and ignored by ChangeDeviceType.
        /// </summary>
        public DelegateCommand<JoystickKeyAssignmentDeviceType?> OnDeviceTypeChanged =>
            _onDeviceTypeChanged ?? (_onDeviceTypeChanged = new DelegateCommand<JoystickKeyAssignmentDeviceType?>(deviceType =>
            {
                ChangeDeviceType(deviceType);

            }, _ =>
            {
                return true;
            }));

        /// <summary>
        /// ChangeButtonCustom still flushes pending errors when the argument is null; only the
        /// restore and dispatch are skipped.
        /// </summary>
        public DelegateCommand<bool?> OnButtonCustomChanged =>
            _onButtonCustomChanged ?? (_onButtonCustomChanged = new DelegateCommand<bool?>(isCustom =>
            {
                ChangeButtonCustom(isCustom);

            }, _ =>
            {
                return true;
            }));
        /// <summary>
        /// Only opens a confirmation dialog; the assignments are reset in its callback, and only if
        /// the user confirms.
        /// </summary>
        public DelegateCommand OnInitializeButtonClicked =>
            _onInitializeButtonClicked ?? (_onInitializeButtonClicked = new DelegateCommand(ShowInitializeConfirmMessageDialog));
        #endregion

        public bool IsButtonCameraControl
        {
            get => _isButtonCameraControl;
            set => SetProperty(ref _isButtonCameraControl, value);
        }

        public JoystickKeyAssignmentDeviceType SelectedDeviceType
        {
            get => _selectedDeviceType;
            set
            {
                // A new mode object is created before the value is stored, even when the value is
                // unchanged. Any state held by the previous mode is therefore dropped on every
                // assignment.
                _deviceTypeMode = CreateDeviceTypeMode(value);
                SetProperty(ref _selectedDeviceType, value);
            }
        }

        /// <summary>
        /// Bindable enable and visibility flags; nothing in this class writes them except through
        /// these setters.
        /// </summary>
        public bool EnabledDeviceType
        {
            get => _enabledDeviceType;
            set => SetProperty(ref _enabledDeviceType, value);
        }

        public bool IsButtonCustom
        {
            get => _isButtonCustom;
            set => SetProperty(ref _isButtonCustom, value);
        }

        public bool EnabledButtonCustom
        {
            get => _enabledButtonCustom;
            set => SetProperty(ref _enabledButtonCustom, value);
        }

        public bool EnabledButtonInitialize
        {
            get => _enabledButtonInitialize;
            set => SetProperty(ref _enabledButtonInitialize, value);
        }

        public System.Windows.Visibility VisibilityAssignments
        {
            get => _visibilityAssignments;
            set => SetProperty(ref _visibilityAssignments, value);
        }

        #region ジョイスティックの状態表示
        public JoystickControllerState RawJoystickControllerState
        {
            get => _rawJoystickControllerState;
            set
            {
                // POVの値に応じてLED表示を更新
                (var povUp, var povDown, var povLeft, var povRight) = value.GetPovDirection();
                POVUp = povUp;
                POVDown = povDown;
                POVLeft = povLeft;
                POVRight = povRight;

                SetProperty(ref _rawJoystickControllerState, value);
            }
        }

        public bool POVUp
        {
            get => _povUp;
            set => SetProperty(ref _povUp, value);
        }

        public bool POVDown
        {
            get => _povDown;
            set => SetProperty(ref _povDown, value);
        }

        public bool POVLeft
        {
            get => _povLeft;
            set => SetProperty(ref _povLeft, value);
        }

        public bool POVRight
        {
            get => _povRight;
            set => SetProperty(ref _povRight, value);
        }

        /// <summary>
        /// 0 to 65535 spans the full range of an unsigned 16-bit value.
        /// </summary>
        public int SliderMinimum => 0;    // スライダー最小値
        public int SliderMaximum => 65535;    // スライダー最大値

        #endregion
        /// <summary>
        /// Looks up the custom list stored for one device type. It returns the list object held in
        /// state itself, not a copy, or a new empty list when that type has no entry.
        /// </summary>
        public List<FunctionJoystickKeyAssignment> GetStoreCustomList(JoystickKeyAssignmentDeviceType deviceType)
        {
            var assignmentList = new List<FunctionJoystickKeyAssignment>();

            // FirstOrDefault takes the first match, so if one device type has two entries, only
            // the first is used.
            var customList = _store.GetState().ApplicationState.FunctionJoystickKeyAssignmentCustomList.Entity.FirstOrDefault(c => c.DeviceType == deviceType);
            if (customList != null)
            {
                assignmentList = customList.JoystickKeyAssignmentList;
            }

            return assignmentList;
        }

        /// <summary>
        /// ダイアログが閉じられたとき
        /// </summary>
        /// <param name="e"></param>
        /// <remarks>
        /// イベント購読（複数回あると2回目より前で購読解除されてしまう）
        /// </remarks>>
        private void OnDialogClosed(ControlSettingWindowEvent e)
        {
            // フォーカスが残っているコントロールに対しLostFocusを発生させる
            // LostFocusのタイミングが最後になり最後の割当が判別出来るようにする
            var errorAssignmentList = Assignments.Where(a => a.IsError).ToList();
            // The query is turned into a list first, so the set being iterated stays fixed even if
            // handling one assignment changes IsError on others.
            foreach (var assignment in errorAssignmentList)
            {
                // LostFocus never reads its EventArgs, so passing null here is harmless. The same
                // pattern is used in each window event handler below.
                LostFocus(assignment, null!);
            }

            // Dispatched after pending errors are flushed, so the closing action sees the final
            // assignments already written to the store.
            _store.Dispatch(new ControlSettingWindowClosingAction());

            // _token holds only the last subscription's token, so the others go by their handlers.
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>()
                .Unsubscribe(OnDialogClosed);
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowExportClickedEvent>>()
                .Unsubscribe(OnExportClicked);
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowImportClickedEvent>>()
                .Unsubscribe(OnImportClicked);
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowTabClickedEvent>>()
                .Unsubscribe(_token);
            // The store subscription is released last, after the window event subscriptions have
            // been removed.
            _unsubscriber.Dispose();
        }

        /// <summary>
        /// Only flushes pending errors so the latest assignments reach the store; the export itself
        /// is not done in this class.
        /// </summary>
        private void OnExportClicked(ControlSettingWindowExportClickedEvent e)
        {
            // フォーカスが残っているコントロールに対しLostFocusを発生させる
            // LostFocusのタイミングでエクスポート処理が実行されるようにする
            var errorAssignmentList = Assignments.Where(a => a.IsError).ToList();
            foreach (var assignment in errorAssignmentList)
            {
                LostFocus(assignment, null!);
            }
        }

        /// <summary>
        /// Same flushing as export, so assignments being edited are committed before the import
        /// runs.
        /// </summary>
        private void OnImportClicked(ControlSettingWindowImportClickedEvent e)
        {
            // フォーカスが残っているコントロールに対しLostFocusを発生させる
            // LostFocusのタイミングでインポート処理が実行されるようにする
            var errorAssignmentList = Assignments.Where(a => a.IsError).ToList();
            foreach (var assignment in errorAssignmentList)
            {
                LostFocus(assignment, null!);
            }
        }

        /// <summary>
        /// Flushes pending errors on a tab switch so that error highlighting does not carry over to
        /// another tab.
        /// </summary>
        private void OnTabClicked(ControlSettingWindowTabClickedEvent e)
        {
            // フォーカスが残っているコントロールに対しLostFocusを発生させる
            // タブ切替時にエラー表示が残らないようにする
            var errorAssignmentList = Assignments.Where(a => a.IsError).ToList();
            foreach (var assignment in errorAssignmentList)
            {
                LostFocus(assignment, null!);
            }
        }

        /// <summary>
        /// Rebuilds the view state from the store. It is called by the constructor and again by
        /// StateChanged after an import finishes.
        /// </summary>
        private void Initialize()
        {
            IsButtonCameraControl = _store.GetState().ApplicationState.JoystickKeyAssignmentIsButtonCameraControl.Entity;
            // Setting this property replaces _deviceTypeMode, so it must come before RestoreStyle
            // below.
            SelectedDeviceType = _store.GetState().ApplicationState.JoystickKeyAssignmentSelectedDeviceType.Entity;
            IsButtonCustom = _store.GetState().ApplicationState.JoystickKeyAssignmentIsButtonCustom.Entity;

            // A new collection replaces the old one, and each element is built by
            // ToObservableAssignment so it has its handlers attached.
            Assignments = new ObservableCollection<ObservableFunctionJoystickKeyAssignment>(
                _store.GetState().ApplicationState.FunctionJoystickKeyAssignmentList.Entity.Select(ToObservableAssignment).ToArray());

            // Needs both the new mode and the rebuilt Assignments, which is why it runs last.
            _deviceTypeMode.RestoreStyle();     // ObservableFunctionJoystickKeyAssignmentにスタイルを復元
        }

        /// <summary>
        /// Dispatches a single assignment, tagged with the currently selected device type and
        /// custom flag.
        /// </summary>
        private void ChangeState(ObservableFunctionJoystickKeyAssignment assignment)
        {
            _store.Dispatch(new JoystickKeyAssignmentChangedAction()
            {
                SelectedDeviceType = SelectedDeviceType,
                IsCustom = IsButtonCustom,
                Assignment = new FunctionJoystickKeyAssignment(assignment.Function, assignment.Key)
            });
        }

        /// <summary>
        /// Same as ChangeState, except that IsCustom is forced to true whatever the button's
        /// current state.
        /// </summary>
        private void ChangeStateCustomButtonClicked(ObservableFunctionJoystickKeyAssignment assignment)
        {
            _store.Dispatch(new JoystickKeyAssignmentChangedAction()
            {
                SelectedDeviceType = SelectedDeviceType,
                IsCustom = true,
                Assignment = new FunctionJoystickKeyAssignment(assignment.Function, assignment.Key)
            });
        }

        /// <summary>
        /// Every assignment built here reports its edits, focus changes and key presses back to
        /// this view model.
        /// </summary>
        private ObservableFunctionJoystickKeyAssignment ToObservableAssignment(FunctionJoystickKeyAssignment raw)
        {
            var observable = new ObservableFunctionJoystickKeyAssignment(raw.Function, raw.Key);

            observable.FunctionSettingChanged += FunctionSettingChanged;
            observable.LostFocus += LostFocus;
            observable.GotFocus += GotFocus;
            observable.KeyDownCancelError += KeyDownCancelError;
            observable.KeyDownDeleteKey += KeyDownDeleteKey;

            return observable;
        }

        /// <summary>
        /// 機能の設定が変更された時に発生
        /// </summary>
        private void FunctionSettingChanged(object? sender, EventArgs e)
        {
            // BeforeUpdate returns the assignments affected by the change, and each one is
            // dispatched separately. For example, if the mode returns two assignments, two change
            // actions are dispatched in order.
            if (sender is ObservableFunctionJoystickKeyAssignment changeAssignment)
            {
                foreach (var assignment in _deviceTypeMode.BeforeUpdate(changeAssignment))
                {
                    ChangeState(assignment);
                }
            }
        }

        /// <summary>
        /// コントロールのフォーカスが失われた時に発生
        /// </summary>
        private void LostFocus(object sender, EventArgs e)
        {
            // Leaving a control lets the mode clear its error state, and each assignment it
            // returns is saved to the store.
            if (sender is ObservableFunctionJoystickKeyAssignment changeAssignment)
            {
                foreach (var assignment in _deviceTypeMode.ClearError(changeAssignment))
                {
                    ChangeState(assignment);
                }
            }
        }

        /// <summary>
        /// コントロールがフォーカスを得た時に発生
        /// </summary>
        private void GotFocus(object sender, EventArgs e)
        {
            if (sender is ObservableFunctionJoystickKeyAssignment changeAssignment)
            {
                // Marks only this assignment as last focused. For example, with assignments A, B
                // and C, focusing B sets B true and A and C false, matching on Function.
                changeAssignment.IsLastFocus = true;

                // 最後にフォーカスを得たコントロールを判別
                var beforeFocusList = Assignments.Where(a => a.Function != changeAssignment.Function).ToList();
                foreach (var beforeFocusAssignment in beforeFocusList)
                {
                    beforeFocusAssignment.IsLastFocus = false;
                }

                // Entering a control also clears errors through the mode, just as losing focus
                // does.
                foreach (var assignment in _deviceTypeMode.ClearError(changeAssignment))
                {
                    ChangeState(assignment);
                }
            }
        }

        ///<summary>
        /// 配置ボタンクリック完了後"配置をクリックしてください"の説明を出している状態で、配置ボタンのキーを押されたとき
        /// </summary>
        private void KeyDownCancelError(object? sender, EventArgs e)
        {
            // Nothing is dispatched here; only the mode's own error state changes.
            _deviceTypeMode.CancelError();
        }

        /// <summary>
        /// キー割当のキー入力でBackspace押下時に発生
        /// </summary>
        private void KeyDownDeleteKey(object? sender, EventArgs e)
        {
            // The mode decides which assignments a Backspace deletion affects; each one it returns
            // is dispatched.
            if (sender is ObservableFunctionJoystickKeyAssignment changeAssignment)
            {
                foreach (var assignment in _deviceTypeMode.DeleteKey(changeAssignment))
                {
                    ChangeState(assignment);
                }
            }
        }

        /// <summary>
        /// 内部状態が変更された時に発生
        /// </summary>
        private void StateChanged()
        {
            // Runs for each distinct ApplicationState and handles either a finished import or a
            // new joystick snapshot, never both in one call.
            var state = _store.GetState();

            // インポートした場合はアサインを再生成する
            if (state.ApplicationState.ImportConfig.IsChanged &&
                _store.GetState().ApplicationState.ImportConfig.Entity.Status == ImportStatus.Done)
            {
                Initialize();
            }
            else
            {
                // RawControllerStateに更新があった場合
                if (state.ApplicationState.RawJoystickControllerState.IsChanged)
                {
                    // Routed through the property setter so the POV flags update together with the
                    // snapshot.
                    RawJoystickControllerState = state.ApplicationState.RawJoystickControllerState.Entity;
                }
            }
        }

        /// <summary>
        /// 機能のボタンがクリックされた時に発生
        /// </summary>
        private void FunctionSettingClicked(object? sender, EventArgs e)
        {
            // Behaves like GotFocus: it marks the clicked assignment as last focused, clears the
            // flag on the others and dispatches whatever ClearError returns.
            if (sender is ObservableFunctionJoystickKeyAssignment changeAssignment)
            {
                changeAssignment.IsLastFocus = true;

                // 最後にクリックされたボタンを判別
                var unclickedList = Assignments.Where(a => a.Function != changeAssignment.Function).ToList();
                foreach (var unclickedAssignment in unclickedList)
                {
                    unclickedAssignment.IsLastFocus = false;
                }

                foreach (var assignment in _deviceTypeMode.ClearError(changeAssignment))
                {
                    ChangeState(assignment);
                }
            }
        }

        /// <summary>
        /// ジョイスティックを見ているときの「ジョイスティック画像のボタン」設定変更
        /// </summary>
        /// <param name="isCameraControl">true：「ジョイスティック画像のボタン」表示 false：「カメラ操作ボタン」表示</param>
        private void ChangeButtonCameraControl(bool? isCameraControl)
        {
            // A null value dispatches nothing.
            if (isCameraControl.HasValue)
            {
                _store.Dispatch(new JoystickKeyAssignmentCameraControlChangedAction()
                {
                    IsCameraControl = isCameraControl.Value
                });
            }
        }

        /// <summary>
        /// デバイスタイプの設定
        /// </summary>
        private void ChangeDeviceType(JoystickKeyAssignmentDeviceType? deviceType)
        {
            if (deviceType.HasValue)
            {
                // Initialize is called on the mode held at this moment, and the dispatched type
                // comes from the argument, not from SelectedDeviceType.
                _deviceTypeMode.Initialize();
                // The current Assignments are sent as plain Function/Key pairs, so the store
                // receives a snapshot that does not depend on the observable objects.
                _store.Dispatch(new JoystickKeyAssignmentDeviceTypeChangedAction()
                {
                    SelectedDeviceType = deviceType.Value,
                    IsCustom = IsButtonCustom,
                    JoystickKeyAssignmentList = Assignments.Select(a => new FunctionJoystickKeyAssignment(a.Function, a.Key)).ToList()
                });
            }
        }

        /// <summary>
        /// 「自定义」の設定
        /// </summary>
        private void ChangeButtonCustom(bool? isCustom)
        {
            // フォーカスが残っているコントロールに対しLostFocusを発生させる
            // LostFocusのタイミングで配置変更が実行されるようにする
            var errorAssignmentList = Assignments.Where(a => a.IsError).ToList();
            foreach (var assignment in errorAssignmentList)
            {
                // Commits any pending edit through the mode before the custom setting changes.
                LostFocus(assignment, null!);

                // デバイスタイプ切替後にキー割当エラーがある場合
                // 自定义クリック時、変更された配置情報がStore配置一時保管に保存されない対応
                ChangeStateCustomButtonClicked(assignment);
            }

            if (isCustom.HasValue)
            {
                // The mode restores the assignments before the snapshot below is taken, so the
                // dispatched list reflects the restored values.
                _deviceTypeMode.RestoreAssignments();

                // The custom flag comes from the argument, while the device type comes from the
                // current property.
                _store.Dispatch(new JoystickKeyAssignmentCustomChangedAction()
                {
                    SelectedDeviceType = SelectedDeviceType,
                    IsCustom = isCustom.Value,
                    JoystickKeyAssignmentList = Assignments.Select(a => new FunctionJoystickKeyAssignment(a.Function, a.Key)).ToList()
                });
            }
        }

        private void ShowInitializeConfirmMessageDialog()
        {
            // The dialog is opened by name, and its result is handled by the local callback below.
            _dialogService.ShowDialog(
                "MessageDialog",
                new DialogParameters
                {
                    { "message", Properties.Resources.msg_initialize },
                    { "message-type", MessageType.Confirm },
                    { "button-type", MessageButtonType.OkCancel },
                },
                ClickInitializeButton);

            void ClickInitializeButton(IDialogResult dr)
            {
                // Cancel or any other result leaves the assignments unchanged.
                if (dr.Result == ButtonResult.OK)
                {
                    // The mode resets the assignments in place first; the action then carries the
                    // reset list.
                    _deviceTypeMode.InitializeAssignments();

                    _store.Dispatch(new JoystickKeyAssignmentInitializeAction()
                    {
                        SelectedDeviceType = SelectedDeviceType,
                        IsCustom = IsButtonCustom,
                        JoystickKeyAssignmentList = Assignments.Select(a => new FunctionJoystickKeyAssignment(a.Function, a.Key)).ToList()
                    });
                }
            }
        }

        /// <summary>
        /// デバイスタイプのモードを作成
        /// </summary>
        private IJoystickKeyAssignmentDeviceTypeMode CreateDeviceTypeMode(JoystickKeyAssignmentDeviceType deviceType)
        {
            // Each mode receives this view model, which lets it read and change Assignments and
            // call GetStoreCustomList. A type outside the four listed yields a null mode.
            return deviceType switch
            {
                JoystickKeyAssignmentDeviceType.AutoDetection => new JoystickKeyAssignmentDeviceTypeModeAutoDetection(this),
                JoystickKeyAssignmentDeviceType.Type1 => new JoystickKeyAssignmentDeviceTypeModeType1(this),
                JoystickKeyAssignmentDeviceType.Type2 => new JoystickKeyAssignmentDeviceTypeModeType2(this),
                JoystickKeyAssignmentDeviceType.Type3 => new JoystickKeyAssignmentDeviceTypeModeType3(this),
                _ => null!
            };
        }
    }
}
