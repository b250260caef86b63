/*
 * Backs a nine-slot camera picker: it mirrors the Redux store into bindable per-slot flags and
 * turns user clicks into store actions. The constructor subscribes to the store, and each change
 * to ApplicationState runs StateChanged. StateChanged rebuilds the slot flags from the selected
 * group's cameras and the camera list, then derives whether Select All and Clear are enabled.
 * Display-type changes decide which blocks of slots are visible. Commands never set the flags
 * directly: they dispatch an action and wait for the resulting state change to flow back through
 * the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.ViewModels
{
    public class SelectControlCameraViewModel : BindableBase
    {
        /// <summary>
        /// Shared by every command handler and by the subscription; all reads go through GetState
        /// so they see the latest state.
        /// </summary>
        private readonly IStore<State> _store;

        /// <summary>
        /// Slot N maps to the group camera whose Order is N-1. A flag is true only when that camera
        /// has DoesControl set.
        /// </summary>
        private bool _doesControlCamera1;
        private bool _doesControlCamera2;
        private bool _doesControlCamera3;
        private bool _doesControlCamera4;
        private bool _doesControlCamera5;
        private bool _doesControlCamera6;
        private bool _doesControlCamera7;
        private bool _doesControlCamera8;
        private bool _doesControlCamera9;

        /// <summary>
        /// Slot N is true only when a group camera sits at Order N-1, and its MacAddress matches a
        /// camera that is Connectable and has IsControlEnabled.
        /// </summary>
        private bool _doesConnectCamera1;
        private bool _doesConnectCamera2;
        private bool _doesConnectCamera3;
        private bool _doesConnectCamera4;
        private bool _doesConnectCamera5;
        private bool _doesConnectCamera6;
        private bool _doesConnectCamera7;
        private bool _doesConnectCamera8;
        private bool _doesConnectCamera9;

        /// <summary>
        /// Set only by UpdateDisplayCameraNumber. Each value shows or collapses a block of slots
        /// according to the image display type.
        /// </summary>
        private Visibility _moreThan1Cameras;
        private Visibility _moreThan4Cameras;
        private Visibility _moreThan6Cameras;

        /// <summary>
        /// Both values are derived from the slot flags and drive CanExecute of the Select All and
        /// Clear commands.
        /// </summary>
        private bool _canClickSelectAll;
        private bool _canClickClear;

        public bool DoesControlCamera1
        {
            get => _doesControlCamera1;
            set => SetProperty(ref _doesControlCamera1, value);
        }

        public bool DoesControlCamera2
        {
            get => _doesControlCamera2;
            set => SetProperty(ref _doesControlCamera2, value);
        }

        public bool DoesControlCamera3
        {
            get => _doesControlCamera3;
            set => SetProperty(ref _doesControlCamera3, value);
        }

        public bool DoesControlCamera4
        {
            get => _doesControlCamera4;
            set => SetProperty(ref _doesControlCamera4, value);
        }

        public bool DoesControlCamera5
        {
            get => _doesControlCamera5;
            set => SetProperty(ref _doesControlCamera5, value);
        }

        public bool DoesControlCamera6
        {
            get => _doesControlCamera6;
            set => SetProperty(ref _doesControlCamera6, value);
        }

        public bool DoesControlCamera7
        {
            get => _doesControlCamera7;
            set => SetProperty(ref _doesControlCamera7, value);
        }

        public bool DoesControlCamera8
        {
            get => _doesControlCamera8;
            set => SetProperty(ref _doesControlCamera8, value);
        }

        public bool DoesControlCamera9
        {
            get => _doesControlCamera9;
            set => SetProperty(ref _doesControlCamera9, value);
        }

        public bool DoesConnectCamera1
        {
            get => _doesConnectCamera1;
            set => SetProperty(ref _doesConnectCamera1, value);
        }

        public bool DoesConnectCamera2
        {
            get => _doesConnectCamera2;
            set => SetProperty(ref _doesConnectCamera2, value);
        }

        public bool DoesConnectCamera3
        {
            get => _doesConnectCamera3;
            set => SetProperty(ref _doesConnectCamera3, value);
        }

        public bool DoesConnectCamera4
        {
            get => _doesConnectCamera4;
            set => SetProperty(ref _doesConnectCamera4, value);
        }

        public bool DoesConnectCamera5
        {
            get => _doesConnectCamera5;
            set => SetProperty(ref _doesConnectCamera5, value);
        }

        public bool DoesConnectCamera6
        {
            get => _doesConnectCamera6;
            set => SetProperty(ref _doesConnectCamera6, value);
        }

        public bool DoesConnectCamera7
        {
            get => _doesConnectCamera7;
            set => SetProperty(ref _doesConnectCamera7, value);
        }

        public bool DoesConnectCamera8
        {
            get => _doesConnectCamera8;
            set => SetProperty(ref _doesConnectCamera8, value);
        }

        public bool DoesConnectCamera9
        {
            get => _doesConnectCamera9;
            set => SetProperty(ref _doesConnectCamera9, value);
        }

        public Visibility MoreThan1Cameras
        {
            get => _moreThan1Cameras;
            set => SetProperty(ref _moreThan1Cameras, value);
        }

        public Visibility MoreThan4Cameras
        {
            get => _moreThan4Cameras;
            set => SetProperty(ref _moreThan4Cameras, value);
        }

        public Visibility MoreThan6Cameras
        {
            get => _moreThan6Cameras;
            set => SetProperty(ref _moreThan6Cameras, value);
        }

        public bool CanClickSelectAll
        {
            get => _canClickSelectAll;
            set => SetProperty(ref _canClickSelectAll, value);
        }

        public bool CanClickClear
        {
            get => _canClickClear;
            set => SetProperty(ref _canClickClear, value);
        }

        #region Command

        /// <summary>
        /// Created lazily on first get. The view passes the 1-based slot number as a string, for
        /// example "3"; int.Parse throws on text that is not a number.
        /// </summary>
        private DelegateCommand<string> _onCameraControlChanged;
        public DelegateCommand<string> OnCameraControlChanged =>
            _onCameraControlChanged ?? (_onCameraControlChanged = new DelegateCommand<string>(number =>
            {
                DispatchSelectedCameraControlChangedAction(int.Parse(number));
            }));

        /// <summary>
        /// ObservesProperty makes the command re-query CanExecute each time CanClickSelectAll
        /// raises PropertyChanged, so the button's enabled state follows the flags.
        /// </summary>
        private DelegateCommand _onSelectAllCameraClicked;
        public DelegateCommand OnSelectAllCameraClicked =>
            _onSelectAllCameraClicked ?? (_onSelectAllCameraClicked = new DelegateCommand(
                    DispatchAllControlCameraSelectionSelectedAction, () => CanClickSelectAll)
                .ObservesProperty(() => CanClickSelectAll));

        private DelegateCommand _onClearCameraClicked;

        /// <summary>
        /// Works like the Select All command, with CanClickClear gating execution.
        /// </summary>
        public DelegateCommand OnClearCameraClicked =>
            _onClearCameraClicked ?? (_onClearCameraClicked = new DelegateCommand(
                    DispatchControlCameraSelectionClearedAction, () => CanClickClear)
                .ObservesProperty(() => CanClickClear));

        #endregion

        /// <summary>
        /// DistinctUntilChanged compares anonymous objects by value, so StateChanged runs only when
        /// ApplicationState is unequal to the previous one. The display-type call afterwards makes
        /// slot visibility correct before any change arrives.
        /// </summary>
        public SelectControlCameraViewModel(IStore<State> store)
        {
            _store = store;
            _store.DistinctUntilChanged(state => new
                {
                    state.ApplicationState,
                })
                .Subscribe(_ =>
                {
                    StateChanged();
                });

            UpdateDisplayCameraNumber(_store.GetState().ApplicationState.DisplayType.Entity);
        }

        /// <summary>
        /// Converts the 1-based slot number to an Order: slot 3 looks up Order 2. Single requires
        /// exactly one selected group and throws otherwise. When no camera sits at that Order,
        /// target is null and nothing is dispatched. The action carries only the MAC address of the
        /// clicked camera.
        /// </summary>
        private void DispatchSelectedCameraControlChangedAction(int order)
        {
            var target = _store.GetState().ApplicationState.GroupList.Entity
                .Single(g => g.IsSelected)
                .GroupCameraList.SingleOrDefault(c => c.Order == (order - 1))?.MacAddress;
            if (target != null)
            {
                var controlCameras = _store.GetState().ApplicationState.GroupList.Entity
                    .Single(g => g.IsSelected)
                    .GroupCameraList.Where(i => i.DoesControl)
                    .Select(g => g.MacAddress)
                    .ToList();

                if (controlCameras.Count() == 0 || controlCameras.Any(t => t != target))
                {
                    controlCameras.Add(target);
                }
                else
                {
                    controlCameras.Remove(target);
                }

                _store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = target });
            }
        }

        /// <summary>
        /// Runs only while CanClickSelectAll is true, that is, while some occupied, connectable
        /// slot is not yet controlled.
        /// </summary>
        private void DispatchAllControlCameraSelectionSelectedAction()
        {
            var controlCameras = _store.GetState().ApplicationState.GroupList.Entity
                .Single(g => g.IsSelected)
                .GroupCameraList.Where(i => i.Order >= 0)
                .Select(g => g.MacAddress);

            var currentCameras = _store.GetState().ApplicationState.CameraList.Entity
                .Where(c => c.State == CameraState.Connectable && c.IsControlEnabled)
                .Select(g => g.MacAddress)
                .ToList();

            var newControlCameras = new List<string>();

            foreach (var camera in currentCameras)
            {
                if (controlCameras.Any(c => c == camera))
                {
                    newControlCameras.Add(camera);
                }
            }

            _store.Dispatch(new AllControlCameraSelectionSelectedAction());
        }

        /// <summary>
        /// Runs only while CanClickClear is true, meaning at least one slot is controlled.
        /// </summary>
        private void DispatchControlCameraSelectionClearedAction()
        {
            _store.Dispatch(new ControlCameraSelectionClearClickedAction());
        }

        /// <summary>
        /// The IsChanged flags limit the work to the parts that changed. The selected-group lookup,
        /// which throws unless exactly one group is selected, runs only when the group or camera
        /// list changed.
        /// </summary>
        private void StateChanged()
        {
            var state = _store.GetState().ApplicationState;
            if (state.GroupList.IsChanged || state.CameraList.IsChanged)
            {
                UpdateCameraSelectedStatus(state.GroupList.Entity
                    .Single(g => g.IsSelected)
                    .GroupCameraList, state.CameraList.Entity);
            }
            if (state.DisplayType.IsChanged)
            {
                UpdateDisplayCameraNumber(state.DisplayType.Entity);
            }
        }
        
        /// <summary>
        /// The visible slot count grows with the layout: 1 slot for 1x1, 4 for 2x2, 6 for L1S5 and
        /// 9 for 3x3. Any other enum value leaves the three values as they are.
        /// </summary>
        private void UpdateDisplayCameraNumber(ImageDisplayType type)
        {
            switch (type)
            {
                case ImageDisplayType.D1x1:
                    MoreThan1Cameras = Visibility.Collapsed;
                    MoreThan4Cameras = Visibility.Collapsed;
                    MoreThan6Cameras = Visibility.Collapsed;
                    break;
                case ImageDisplayType.D2x2:
                    MoreThan1Cameras = Visibility.Visible;
                    MoreThan4Cameras = Visibility.Collapsed;
                    MoreThan6Cameras = Visibility.Collapsed;
                    break;
                case ImageDisplayType.L1S5:
                    MoreThan1Cameras = Visibility.Visible;
                    MoreThan4Cameras = Visibility.Visible;
                    MoreThan6Cameras = Visibility.Collapsed;
                    break;
                case ImageDisplayType.D3x3:
                    MoreThan1Cameras = Visibility.Visible;
                    MoreThan4Cameras = Visibility.Visible;
                    MoreThan6Cameras = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Order matters here. Both enablement updates read the slot properties, so they must run
        /// after all eighteen flags are assigned. Each setter raises PropertyChanged only when its
        /// value actually changes.
        /// </summary>
        private void UpdateCameraSelectedStatus(List<GroupCamera> groupCameras, List<Camera> cameras)
        {
            DoesControlCamera1 = GetDoesControlStatus(groupCameras, 0);
            DoesControlCamera2 = GetDoesControlStatus(groupCameras, 1);
            DoesControlCamera3 = GetDoesControlStatus(groupCameras, 2);
            DoesControlCamera4 = GetDoesControlStatus(groupCameras, 3);
            DoesControlCamera5 = GetDoesControlStatus(groupCameras, 4);
            DoesControlCamera6 = GetDoesControlStatus(groupCameras, 5);
            DoesControlCamera7 = GetDoesControlStatus(groupCameras, 6);
            DoesControlCamera8 = GetDoesControlStatus(groupCameras, 7);
            DoesControlCamera9 = GetDoesControlStatus(groupCameras, 8);

            DoesConnectCamera1 = GetDoesConnectStatus(groupCameras, cameras, 0);
            DoesConnectCamera2 = GetDoesConnectStatus(groupCameras, cameras, 1);
            DoesConnectCamera3 = GetDoesConnectStatus(groupCameras, cameras, 2);
            DoesConnectCamera4 = GetDoesConnectStatus(groupCameras, cameras, 3);
            DoesConnectCamera5 = GetDoesConnectStatus(groupCameras, cameras, 4);
            DoesConnectCamera6 = GetDoesConnectStatus(groupCameras, cameras, 5);
            DoesConnectCamera7 = GetDoesConnectStatus(groupCameras, cameras, 6);
            DoesConnectCamera8 = GetDoesConnectStatus(groupCameras, cameras, 7);
            DoesConnectCamera9 = GetDoesConnectStatus(groupCameras, cameras, 8);
            UpdateSelectAllCameraStatus();
            UpdateClearCameraStatus();
        }

        /// <summary>
        /// An empty slot yields false. If two cameras share the same Order, Single throws.
        /// </summary>
        private bool GetDoesControlStatus(List<GroupCamera> groupCameras, int order)
        {
            if (!groupCameras.Any(c => c.Order == order))
            {
                return false;
            }
            return groupCameras.Single(c => c.Order == order).DoesControl;
        }

        private bool GetDoesConnectStatus(List<GroupCamera> groupCameras, List<Camera>? cameras, int order)
        {
            // This finds the MAC address of the group camera at the given Order, then the camera
            // with that address; a missing group camera, an unmatched address or a null list
            // leaves camera null.
            var camera = cameras?.SingleOrDefault(c => c.MacAddress == groupCameras.SingleOrDefault(g => g.Order == order)?.MacAddress);
            // All four conditions must hold. For example, a slot whose camera exists but has
            // IsControlEnabled false counts as not connectable.
            return groupCameras.Any(c => c.Order == order) && camera != null && camera.State == CameraState.Connectable && camera.IsControlEnabled;
        }

        /// <summary>
        /// This is true when at least one slot could still be added to control. Example: if slot 3
        /// is connectable but not controlled, the value is true even when every other slot is
        /// already controlled.
        /// </summary>
        private void UpdateSelectAllCameraStatus()
        {
            CanClickSelectAll = (!DoesControlCamera1 && DoesConnectCamera1)
                || (!DoesControlCamera2 && DoesConnectCamera2)
                || (!DoesControlCamera3 && DoesConnectCamera3)
                || (!DoesControlCamera4 && DoesConnectCamera4)
                || (!DoesControlCamera5 && DoesConnectCamera5)
                || (!DoesControlCamera6 && DoesConnectCamera6)
                || (!DoesControlCamera7 && DoesConnectCamera7)
                || (!DoesControlCamera8 && DoesConnectCamera8)
                || (!DoesControlCamera9
                && DoesConnectCamera9);
        }

        /// <summary>
        /// This is true when any slot is controlled, whether or not it is connectable.
        /// </summary>
        private void UpdateClearCameraStatus()
        {
            CanClickClear = DoesControlCamera1 || DoesControlCamera2 || DoesControlCamera3
                || DoesControlCamera4 || DoesControlCamera5 || DoesControlCamera6
                || DoesControlCamera7 || DoesControlCamera8 || DoesControlCamera9;
        }
    }
}
