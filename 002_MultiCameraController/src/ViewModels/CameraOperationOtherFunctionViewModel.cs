/*
 * Exposes whether the wiper can be operated on the camera being controlled, and dispatches a wiper
 * action when the bound command runs. The view model subscribes to two slices of the Redux store,
 * application state and camera information. Each subscription compares structurally, so it fires
 * only when the content changes. Both paths end in the same recalculation. It re-enables the flag
 * only when exactly one camera in the selected group is controlled, that camera is connectable and
 * its information reports wiper support.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using MultiCameraController.Models.States.OSD;
using System.Reactive.Disposables;
using MultiCameraController.Extensions;
using static MultiCameraController.Models.States.OSD.OsdEntityListStates;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Pairs an OSD menu type with its display text; neither property raises change notifications,
    /// so bindings see only the values present when they first read them.
    /// </summary>
    public class ObservableOsdMenuTypeList :BindableBase
    {
        public MenuType Type
        {
            get;
            set;
        }

        public string DisplayString
        {
            get;
            set;
        }
    }
    public class  CameraOperationOtherFunctionViewModel : BindableBase
    {
        private readonly IStore<State> _store;
        public CameraOperationOtherFunctionViewModel(IStore<State> store)
        {
            
            _store = store;
            // アプリケーションステートを監視する
            _store.DistinctUntilChanged(state => new  StructuralEqualityWrapper<ApplicationState>(state.ApplicationState ) )
                .Subscribe(_ =>
                {
                    StateChanged();
                });

            // カメラの情報ステートを監視する
            _store.DistinctUntilChanged(state => new StructuralEqualityWrapper<InformationState>(state.InformationState) )
                    .Subscribe(_ =>
                    {
                        InfoStateChanged();
                    });

            // Sets the flag from the current state so it has a value before any store change is
            // handled.
            UpdateOtherFunctionCanControl();
        }

        private bool _canWiperControl;
        public bool CanWiperControl
        {
            get
            {
                return _canWiperControl;
            }
            set
            {
                SetProperty(ref _canWiperControl, value);
            }
        }

        private DelegateCommand? _onWiperButtonClicked;
        /// <summary>
        /// Built lazily on first access; ObservesProperty re-queries CanExecute whenever
        /// CanWiperControl raises PropertyChanged, so the button follows the flag.
        /// </summary>
        public DelegateCommand OnWiperButtonClicked =>
            _onWiperButtonClicked ?? (_onWiperButtonClicked = new DelegateCommand(ExecuteWiper, () => CanWiperControl)
                                                 .ObservesProperty(() => CanWiperControl));

        private void ExecuteWiper()
        {
            _store.Dispatch(new WiperExecutedAction());
        }

        private void StateChanged()
        {
            var currentState = _store.GetState();


            // Only a change to the group list or the camera list triggers a re-check here; other
            // application-state changes that pass the structural comparison are ignored.
            if(currentState.ApplicationState.GroupList.IsChanged || currentState.ApplicationState.CameraList.IsChanged)
            {
                UpdateOtherFunctionCanControl();
                
            }

        }

        private void UpdateOtherFunctionCanControl()
        {
             var currentState = _store.GetState();

             // Resetting first means any failed condition below leaves the wiper disabled.
             CanWiperControl = false;

            // Single requires exactly one selected group and throws otherwise; the count check
            // means a group with zero or two controlled cameras keeps the wiper disabled.
            if (currentState.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() == 1)
            {
                var selectedGroupToDoesControlNetworkAddress = currentState.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;
                // The MAC address links the group entry to the camera list entry whose connection
                // state is checked.
                var selectedDoesControlNetworkAddressToState = currentState.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == selectedGroupToDoesControlNetworkAddress)?.State;

                if (selectedGroupToDoesControlNetworkAddress != null && currentState.InformationState.CameraInformationTable.TryGetValue(selectedGroupToDoesControlNetworkAddress, out var cameraInformation))
                {
                    if (selectedDoesControlNetworkAddressToState == CameraState.Connectable)
                    {
                        // Once connectable, the flag simply mirrors the camera's reported wiper
                        // capability.
                        CanWiperControl = cameraInformation.CanUseWiper.Entity;
                    }
                }
            }
        }

        /// <summary>
        /// Camera information changes always recalculate, unlike application-state changes, which
        /// first pass the IsChanged filter.
        /// </summary>
        private void InfoStateChanged()
        {
            UpdateOtherFunctionCanControl();
        }
    }
}
