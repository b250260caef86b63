/*
 * Subscribes to CameraManagementDialogEvent through the event aggregator when constructed. The
 * first time that event is published, OnDialogClosed removes the subscription using the saved
 * token, so the handler runs at most once per instance.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Reactive.Linq;
using System.Windows;

namespace MultiCameraController.ViewModels
{
    public class GroupManagementViewModel : BindableBase
    {
        private readonly Redux.IStore<Models.States.State> _store;

        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Token returned by Subscribe, kept so OnDialogClosed can remove exactly this
        /// subscription.
        /// </summary>
        private readonly SubscriptionToken _token;
        public GroupManagementViewModel(Redux.IStore<Models.States.State> store,
            IEventAggregator eventAggregator)
        {
            _store = store;
            _eventAggregator = eventAggregator;
            _token = _eventAggregator.GetEvent<PubSubEvent<CameraManagementDialogEvent>>().Subscribe(OnDialogClosed);

        }

        private void OnDialogClosed(CameraManagementDialogEvent e)
        {
            _eventAggregator.GetEvent<PubSubEvent<CameraManagementDialogEvent>>().Unsubscribe(_token);
        }
    }
    
}
