/*
 * Backs the settings view that turns the power and audio-level icons shown over video on or off.
 * The two checkbox values are copied from the store's ApplicationState at construction and copied
 * again when an import of configuration reaches Done. Toggling a checkbox runs a command that
 * dispatches the new value to the store, and a null value is ignored. The first
 * ControlSettingWindowEvent ends both the event subscription and the store subscription.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;

namespace MultiCameraController.ViewModels
{
    public class InVideoIconDisplaySettingsViewModel : BindableBase
    {
        private readonly Redux.IStore<State> _store;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Both this token and _unsubscriber are released together in OnDialogClosed.
        /// </summary>
        private readonly SubscriptionToken _token;
        private readonly IDisposable _unsubscriber;

        private DelegateCommand<bool?> _onVisiblePowerConditionChanged;
        private DelegateCommand<bool?> _onVisibleAudioLevelConditionChanged;

        private bool _isVisiblePowerCondition;
        private bool _isVisibleAudioLevelCondition;

        private bool _enabledButtonVisiblePowerCondition = true;
        private bool _enabledButtonVisibleAudioLevelCondition = true;

        public InVideoIconDisplaySettingsViewModel(Redux.IStore<State> store,
            IEventAggregator eventAggregator)
        {
            _store = store;
            // Store subscription that drives StateChanged until OnDialogClosed disposes it.
            _unsubscriber = _store
                .DistinctUntilChanged(state => new AfterImmediatelyState<ApplicationState>(state.ApplicationState))
                .Subscribe((_) => StateChanged());

            // Fills the checkboxes from the store's current values before the view binds.
            Initialize();
            // Assigned after Initialize, which does not use the aggregator; it must be set before
            // OnDialogClosed can run.
            _eventAggregator = eventAggregator;
            _token = _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>().Subscribe(OnDialogClosed);
        }

        /// <summary>
        /// Setting this property only updates the view. The store changes only through
        /// OnVisiblePowerConditionChanged.
        /// </summary>
        public bool IsVisiblePowerCondition
        {
            get { return _isVisiblePowerCondition; }
            set { SetProperty(ref _isVisiblePowerCondition, value); }
        }

        public bool EnabledButtonVisiblePowerCondition
        {
            get { return _enabledButtonVisiblePowerCondition; }
            set { SetProperty(ref _enabledButtonVisiblePowerCondition, value); }
        }

        public bool IsVisibleAudioLevelCondition
        {
            get { return _isVisibleAudioLevelCondition; }
            set { SetProperty(ref _isVisibleAudioLevelCondition, value); }
        }

        public bool EnabledButtonVisibleAudioLevelCondition
        {
            get { return _enabledButtonVisibleAudioLevelCondition; }
            set { SetProperty(ref _enabledButtonVisibleAudioLevelCondition, value); }
        }

        /// <summary>
        /// 電源情報表示ON/OFF条件変更時イベントハンドラ
        /// </summary>
        public DelegateCommand<bool?> OnVisiblePowerConditionChanged =>
            _onVisiblePowerConditionChanged ?? (_onVisiblePowerConditionChanged = new DelegateCommand<bool?>((isVisiblePowerCondition) =>
            {
                // Forwards the raw bool? so ChangeVisiblePowerCondition decides what to do with a
                // null value. CanExecute is always true.
                ChangeVisiblePowerCondition(isVisiblePowerCondition);
            }, (_) => true));

        /// <summary>
        /// 音声情報表示ON/OFF条件変更時イベントハンドラ
        /// </summary>
        public DelegateCommand<bool?> OnVisibleAudioLevelConditionChanged =>
            _onVisibleAudioLevelConditionChanged ?? (_onVisibleAudioLevelConditionChanged = new DelegateCommand<bool?>((isVisibleAudioLevelCondition) =>
            {
                ChangeVisibleAudioLevelCondition(isVisibleAudioLevelCondition);
            }, (_) => true));

        /// <summary>
        /// 電源情報表示条件変更処理
        /// </summary>
        /// <param name="isVisiblePowerCondition">true:表示/false:非表示</param>
        private void ChangeVisiblePowerCondition(bool? isVisiblePowerCondition)
        {
            // A null value dispatches nothing, so the store keeps its previous setting.
            if (isVisiblePowerCondition.HasValue)
            {
                _store.Dispatch(new VisiblePowerConditionChangedAction
                {
                    IsVisiblePowerCondition = isVisiblePowerCondition.Value,
                });
            }
        }

        /// <summary>
        /// 音声情報表示条件変更処理
        /// </summary>
        /// <param name="isVisibleAudioLevelCondition">true:表示/false:非表示</param>
        private void ChangeVisibleAudioLevelCondition(bool? isVisibleAudioLevelCondition)
        {
            // Same rule as the power condition: null is dropped and only true or false reaches the
            // store.
            if (isVisibleAudioLevelCondition.HasValue)
            {
                _store.Dispatch(new VisibleAudioLevelConditionChangedAction
                {
                    IsVisibleAudioLevelCondition = isVisibleAudioLevelCondition.Value,
                });
            }
        }

        /// <summary>
        /// Takes the Entity of each wrapped state value and assigns it through the setters, so
        /// bound checkboxes refresh.
        /// </summary>
        private void Initialize()
        {
            ApplicationState state = _store.GetState().ApplicationState;
            IsVisiblePowerCondition = state.IsVisiblePowerCondition.Entity;
            IsVisibleAudioLevelCondition = state.IsVisibleAudioLevelCondition.Entity;
        }

        /// <summary>
        /// Unsubscribes from the event and disposes the store subscription. After the first
        /// ControlSettingWindowEvent this instance no longer reacts to either.
        /// </summary>
        private void OnDialogClosed(ControlSettingWindowEvent e)
        {
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>().Unsubscribe(_token);
            _unsubscriber.Dispose();
        }


        /// <summary>
        /// Only a finished import reloads the two values. Other state changes, including the
        /// actions dispatched here, do not refresh them from the store.
        /// </summary>
        private void StateChanged()
        {
            ApplicationState state = _store.GetState().ApplicationState;
            if (state.ImportConfig.IsChanged && state.ImportConfig.Entity.Status == ImportStatus.Done)
            {
                Initialize();
            }
        }
    }
}
