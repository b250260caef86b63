/*
 * Keeps six direction settings in step with the Redux store's ApplicationState: pan and tilt for
 * buttons, and pan, tilt, zoom and PTZ speed for the joystick. The constructor subscribes to store
 * changes, copies the current values through Initialize, and then listens for
 * ControlSettingWindowEvent. Each command takes a bool? from the UI and dispatches a matching
 * direction-changed action; the commands do not set the local properties themselves. StateChanged
 * reloads all six values only after a config import has finished. When ControlSettingWindowEvent
 * arrives, OnDialogClosed releases both subscriptions, so later store changes and events no longer
 * reach this instance.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Redux;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace MultiCameraController.ViewModels
{
    public class PanTiltDirectionConfigViewModel : BindableBase
    {
        /// <summary>
        /// Shared store: read by Initialize and StateChanged, and written only through Dispatch in
        /// the Change* methods.
        /// </summary>
        private readonly IStore<State> _store;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Identifies this subscription so that OnDialogClosed removes exactly this handler from
        /// the shared event.
        /// </summary>
        private readonly SubscriptionToken _token;
        /// <summary>
        /// Disposing this stops StateChanged from being called for later store updates.
        /// </summary>
        private readonly IDisposable _unsubscriber;

        /// <summary>
        /// The keys are the same bool values that the direction properties hold and the commands
        /// receive: true maps to the forward label and false to the reverse label.
        /// </summary>
        public Dictionary<bool, string> DirectionList { get; } = new() { { true, Properties.Resources.forward }, { false, Properties.Resources.reverse } };

        private DelegateCommand<bool?>? _onButtonPanDirectionChanged;
        private DelegateCommand<bool?>? _onButtonTiltDirectionChanged;
        private DelegateCommand<bool?>? _onJoystickPanDirectionChanged;
        private DelegateCommand<bool?>? _onJoystickTiltDirectionChanged;
        private DelegateCommand<bool?>? _onJoystickZoomDirectionChanged;
        private DelegateCommand<bool?>? _onJoystickPtzSpeedDirectionChanged;

        private bool _isButtonPanDirectionForward;
        private bool _isButtonTiltDirectionForward;
        private bool _isJoystickPanDirectionForward;
        private bool _isJoystickTiltDirectionForward;
        private bool _isJoystickZoomDirectionForward;
        private bool _isJoystickPtzSpeedDirectionForward;

        public PanTiltDirectionConfigViewModel(IStore<State> store, IEventAggregator eventAggregator)
        {
            _store = store;
            // The anonymous wrapper compares by its member, so only a change to ApplicationState
            // passes the filter; changes elsewhere in State do not call StateChanged.
            _unsubscriber = _store.DistinctUntilChanged(state => new { state.ApplicationState }).Subscribe(_ => StateChanged());

            // Fills the six properties from the store's current state, so the view starts with the
            // stored directions.
            Initialize();

            _eventAggregator = eventAggregator;
            // Closing the settings window publishes this event, and OnDialogClosed tears down both
            // subscriptions.
            _token = _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>().Subscribe(OnDialogClosed);
        }

        /// <summary>ボタンパンの動作方向を取得または設定するプロパティ</summary>
        public bool IsButtonPanDirectionForward 
        {
            get { return _isButtonPanDirectionForward; }
            set
            {
                // SetProperty raises PropertyChanged only when the new value differs from the
                // field, so reassigning the same value in Initialize is silent.
                SetProperty(ref _isButtonPanDirectionForward, value);
            }
        }

        /// <summary>ボタンチルトの動作方向を取得または設定するプロパティ</summary>
        public bool IsButtonTiltDirectionForward 
        {
            get { return _isButtonTiltDirectionForward; }
            set
            {
                SetProperty(ref _isButtonTiltDirectionForward, value);
            }
        }

        /// <summary>ジョイスティックパンの動作方向を取得または設定するプロパティ</summary>
        public bool IsJoystickPanDirectionForward 
        {
            get { return _isJoystickPanDirectionForward; }
            set
            {
                SetProperty(ref _isJoystickPanDirectionForward, value);
            }
        }

        /// <summary>ジョイスティックチルトの動作方向を取得または設定するプロパティ</summary>
        public bool IsJoystickTiltDirectionForward 
        {
            get { return _isJoystickTiltDirectionForward; }
            set
            {
                SetProperty(ref _isJoystickTiltDirectionForward, value);
            }
        }

        /// <summary>ジョイスティック操作でのズームアウトズームインの設定を取得または設定するプロパティ</summary>
        public bool IsJoystickZoomDirectionForward 
        {
            get { return _isJoystickZoomDirectionForward; }
            set
            {
                SetProperty(ref _isJoystickZoomDirectionForward, value);
            }
        }

        /// <summary>ジョイスティック操作でのスピードの大小の設定を取得または設定するプロパティ</summary>
        public bool IsJoystickPtzSpeedDirectionForward 
        {
            get { return _isJoystickPtzSpeedDirectionForward; }
            set
            {
                SetProperty(ref _isJoystickPtzSpeedDirectionForward, value);
            }
        }

        /// <summary>ボタンPANの動作方向が変更された場合の処理を取得するプロパティ</summary>
        public DelegateCommand<bool?> OnButtonPanDirectionChanged => _onButtonPanDirectionChanged ??= new DelegateCommand<bool?>(
            isForward =>
            {
                // A null argument is passed through and ignored by ChangeButtonPanDirection, so
                // the command never needs to be disabled.
                ChangeButtonPanDirection(isForward);
            },
            _ =>
            {
                // Always executable; the command's availability never depends on state.
                return true;
            }
        );

        /// <summary>ボタンTILTの動作方向が変更された場合の処理を取得するプロパティ</summary>
        public DelegateCommand<bool?> OnButtonTiltDirectionChanged => _onButtonTiltDirectionChanged ??= new DelegateCommand<bool?>(
            isForward =>
            {
                ChangeButtonTiltDirection(isForward);
            },
            _ =>
            {
                return true;
            }
        );

        /// <summary>ジョイスティックPANの動作方向が変更された場合の処理を取得するプロパティ</summary>
        public DelegateCommand<bool?> OnJoystickPanDirectionChanged => _onJoystickPanDirectionChanged ??= new DelegateCommand<bool?>(
            isForward =>
            {
                ChangeJoystickPanDirection(isForward);
            },
            _ =>
            {
                return true;
            }
        );

        /// <summary>ジョイスティックTILTの動作方向が変更された場合の処理を取得するプロパティ</summary>
        public DelegateCommand<bool?> OnJoystickTiltDirectionChanged => _onJoystickTiltDirectionChanged ??= new DelegateCommand<bool?>(
            isForward =>
            {
                ChangeJoystickTiltDirection(isForward);
            },
            _ =>
            {
                return true;
            }
        );

        /// <summary>ジョイスティックズームの動作方向が変更された場合の処理を取得するプロパティ</summary>
        public DelegateCommand<bool?> OnJoystickZoomDirectionChanged => _onJoystickZoomDirectionChanged ??= new DelegateCommand<bool?>(
            isForward =>
            {
                ChangeJoystickZoomDirection(isForward);
            },
            _ =>
            {
                return true;
            }
        );

        /// <summary>ジョイスティックPTZスピードの動作方向が変更された場合の処理を取得するプロパティ</summary>
        public DelegateCommand<bool?> OnJoystickPtzSpeedDirectionChanged => _onJoystickPtzSpeedDirectionChanged ??= new DelegateCommand<bool?>(
            isForward =>
            {
                ChangeJoystickPtzSpeedDirection(isForward);
            },
            _ =>
            {
                return true;
            }
        );

        /// <summary>
        /// ボタンPANの動作方法を変更する
        /// </summary>
        /// <param name="isForward">ボタンPANの動作方向を正方向にするか</param>
        private void ChangeButtonPanDirection(bool? isForward)
        {
            // Null means no direction was chosen, so nothing is dispatched. For example, false
            // dispatches the action with IsDirectionForward = false.
            if (isForward.HasValue)
            {
                // The reducer applies the change to the store; this view model's property is not
                // refreshed from the store here.
                _store.Dispatch(new ButtonPanDirectionChangedAction()
                {
                    IsDirectionForward = isForward.Value
                });
            }
        }

        /// <summary>
        /// ボタンTILTの動作方法を変更する
        /// </summary>
        /// <param name="isForward">ボタンTILTの動作方向を正方向にするか</param>
        private void ChangeButtonTiltDirection(bool? isForward)
        {
            if (isForward.HasValue)
            {
                _store.Dispatch(new ButtonTiltDirectionChangedAction()
                {
                    IsDirectionForward = isForward.Value
                });
            }
        }

        /// <summary>
        /// ジョイスティックPANの動作方法を変更する
        /// </summary>
        /// <param name="isForward">ジョイスティックPANの動作方向を正方向にするか</param>
        private void ChangeJoystickPanDirection(bool? isForward)
        {
            // Same null guard as the button handlers: only a concrete true or false reaches the
            // store.
            if (isForward.HasValue)
            {
                _store.Dispatch(new JoystickPanDirectionChangedAction()
                {
                    IsDirectionForward = isForward.Value
                });

            }
        }

        /// <summary>
        /// ジョイスティックTILTの動作方法を変更する
        /// </summary>
        /// <param name="isForward">ジョイスティックTILTの動作方向を正方向にするか</param>
        private void ChangeJoystickTiltDirection(bool? isForward)
        {
            if (isForward.HasValue)
            {
                _store.Dispatch(new JoystickTiltDirectionChangedAction()
                {
                    IsDirectionForward = isForward.Value
                });
            }
        }

        /// <summary>
        /// ジョイスティックズームの動作方法を変更する
        /// </summary>
        /// <param name="isForward">ジョイスティックズームの動作方向を正方向にするか</param>
        private void ChangeJoystickZoomDirection(bool? isForward)
        {
            // A null argument leaves the zoom setting unchanged.
            if (isForward.HasValue)
            {
                _store.Dispatch(new JoystickZoomDirectionChangedAction()
                {
                    IsDirectionForward = isForward.Value
                });
            }
        }

        /// <summary>
        /// ジョイスティックPTZスピードの動作方法を変更する
        /// </summary>
        /// <param name="isForward">ジョイスティックPTZスピードの動作方向を正方向にするか</param>
        private void ChangeJoystickPtzSpeedDirection(bool? isForward)
        {
            // A null argument leaves the speed setting unchanged.
            if (isForward.HasValue)
            {
                _store.Dispatch(new JoystickPtzSpeedDirectionChangedAction()
                {
                    IsDirectionForward = isForward.Value
                });
            }
        }

        /// <summary>プレゼンターを初期化する</summary>
        private void Initialize()
        {
            // One snapshot is read, so all six values come from the same state.
            ApplicationState applicationState = _store.GetState().ApplicationState;

            // Each store setting is wrapped; Entity holds the stored bool that the property shows.
            IsButtonPanDirectionForward = applicationState.IsButtonPanDirectionForward.Entity;
            IsButtonTiltDirectionForward = applicationState.IsButtonTiltDirectionForward.Entity;
            IsJoystickPanDirectionForward = applicationState.IsJoystickPanDirectionForward.Entity;
            IsJoystickTiltDirectionForward = applicationState.IsJoystickTiltDirectionForward.Entity;
            IsJoystickZoomDirectionForward = applicationState.IsJoystickZoomDirectionForward.Entity;
            IsJoystickPtzSpeedDirectionForward = applicationState.IsJoystickPtzSpeedDirectionForward.Entity;
        }

        /// <summary>ダイアログが閉じられたとき</summary>
        private void OnDialogClosed(ControlSettingWindowEvent e)
        {
            // The event argument is not used; receiving the event at all triggers teardown.
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>().Unsubscribe(_token);

            // After this, store changes, including a completed import, no longer update this
            // instance.
            _unsubscriber.Dispose();
        }

        /// <summary>ステートが変更された場合に呼ばれる関数</summary>
        private void StateChanged()
        {
            // Reloads only when ImportConfig is flagged as changed and its status is Done, so
            // other ApplicationState changes, such as directions dispatched by the commands, do
            // not rerun Initialize.
            if (_store.GetState().ApplicationState.ImportConfig.IsChanged
                && _store.GetState().ApplicationState.ImportConfig.Entity.Status == ImportStatus.Done)
            {
                // Copies the imported directions into the properties so that the view shows them.
                Initialize();
            }
        }
    }
}
