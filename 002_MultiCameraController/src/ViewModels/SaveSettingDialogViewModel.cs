/*
 * View model for the save-settings dialog, shown through Prism's dialog service. It follows
 * SaveSettingEvent to track IsWaiting and refuses to close while a save is in progress. On close,
 * it unsubscribes and publishes SaveSettingDialogEvent so that SaveSettingViewModel can release
 * its own subscriptions.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;

namespace MultiCameraController.ViewModels
{
    public class SaveSettingDialogViewModel : BindableBase, IDialogAware
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly SubscriptionToken _token;

        private DelegateCommand? _onCloseButtonClicked;

        private bool _isWaiting;

        public SaveSettingDialogViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // SaveSettingViewModel publishes this event before and after a save, which toggles
            // IsWaiting here.
            _token = _eventAggregator.GetEvent<PubSubEvent<SaveSettingEvent>>().Subscribe(OnChangeWaiting);
        }

        public event Action<IDialogResult>? RequestClose;

        public string Title
        {
            get
            {
                return Properties.Resources.saveCameraSettings;
            }
        }

        /// <summary>ダイアログを閉じたときに発火</summary>
        public DelegateCommand OnCloseButtonClicked => _onCloseButtonClicked ??= new DelegateCommand(() => { CloseDialog(); });

        /// <summary>カメラにアクセス中か</summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            private set { SetProperty(ref _isWaiting, value); }
        }

        public bool CanCloseDialog()
        {
            // カメラ設定保存中はすべての操作を受け付けないように制御するため
            return !IsWaiting;
        }

        public void OnDialogClosed()
        {
            _eventAggregator.GetEvent<PubSubEvent<SaveSettingEvent>>().Unsubscribe(_token);
            // The payload is null because listeners only react to the event being raised.
            _eventAggregator.GetEvent<PubSubEvent<SaveSettingDialogEvent>>().Publish(null);
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        private void OnChangeWaiting(SaveSettingEvent e)
        {
            IsWaiting = e.IsWaiting;
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        /// <param name="isOK">ＯＫの結果を返すか</param>
        private void CloseDialog(bool isOK = true)
        {
            // With the default isOK = true, the close button returns ButtonResult.OK; false would
            // return ButtonResult.None.
            RequestClose?.Invoke(new DialogResult(isOK ? ButtonResult.OK : ButtonResult.None));
        }
    }
}
