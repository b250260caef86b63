/*
 * Turns the Redux store's state into the flags that enable the media recording buttons and the
 * recording-command toggle, and sends start, stop and command-change actions back to the store.
 * Two store subscriptions call one shared recalculation, but only when the group list, the camera
 * list or a camera's recording information reports IsChanged. The recalculation goes through the
 * controlled cameras of the selected group, checks each camera's connection and abilities, and
 * sets the bindable properties once at the end. Each command watches its flag property, so its
 * CanExecute follows that flag.
 */
using System;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using MultiCameraController.Actions;
using System.Reactive.Linq;
using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels
{
    public class CameraOperationMediaRecordingViewModel : BindableBase
    {
        private readonly IStore<State> _store;
        private bool _canControl;
        private bool _canRecord;
        private bool _canRecordStart;
        private bool _canRecordStop;
        private DelegateCommand _onRecordButtonClicked;
        private DelegateCommand _onStopButtonClicked;
        private bool _canRecordingCommandChange;
        private bool _isRecordingCommandOnSelected;
        private DelegateCommand<bool?> _onRecordingCommandChanged;

        public CameraOperationMediaRecordingViewModel(IStore<State> store)
        {
            _store = store;

            // The anonymous-type key passes a state on only when ApplicationState differs from the
            // previous one by value equality. Other parts of the state can change without calling
            // StateChanged.
            _store
               .DistinctUntilChanged(state => new { state.ApplicationState })
               .Subscribe(_ => StateChanged());

            _store
                .DistinctUntilChanged(state => new { state.InformationState })
                .Subscribe(_ => InfoStateChanged());

            // Execute first time
            UpdateMediaRecordingCanControl();
        }

        /// <summary>
        /// True when either recording or command switching is possible. It is set only at the end
        /// of UpdateMediaRecordingCanControl.
        /// </summary>
        public bool CanControl
        {
            get { return _canControl; }
            set { SetProperty(ref _canControl, value); }
        }

        public bool CanRecord
        {
            get { return _canRecord; }
            set { SetProperty(ref _canRecord, value); }
        }

        public bool CanRecordStart
        {
            get { return _canRecordStart; }
            set { SetProperty(ref _canRecordStart, value); }
        }

        public bool CanRecordStop
        {
            get { return _canRecordStop; }
            set { SetProperty(ref _canRecordStop, value); }
        }

        public bool CanRecordingCommandChange
        {
            get { return _canRecordingCommandChange; }
            set { SetProperty(ref _canRecordingCommandChange, value); }
        }

        public bool IsRecordingCommandOnSelected
        {
            get { return _isRecordingCommandOnSelected; }
            set { SetProperty(ref _isRecordingCommandOnSelected, value); }
        }

        public DelegateCommand OnRecordButtonClicked
        {
            get
            {
                // Created once, on first access. ObservesProperty raises CanExecuteChanged
                // whenever CanRecordStart changes, so the bound button enables and disables with
                // the flag.
                return _onRecordButtonClicked
                    ?? (_onRecordButtonClicked = new DelegateCommand(ExecuteRecord, () => CanRecordStart)
                        .ObservesProperty(() => CanRecordStart));
            }
        }
        public DelegateCommand OnStopButtonClicked
        {
            get
            {
                return _onStopButtonClicked
                    ?? (_onStopButtonClicked = new DelegateCommand(ExecuteStop, () => CanRecordStop)
                        .ObservesProperty(() => CanRecordStop));
            }
        }

        public DelegateCommand<bool?> OnRecordingCommandChanged
        {
            get
            {
                // The bool? parameter comes from the toggle. A null value is ignored in
                // ChangeRecordingCommand.
                return _onRecordingCommandChanged
                    ?? (_onRecordingCommandChanged = new DelegateCommand<bool?>(
                        value => ChangeRecordingCommand(value),
                        _ => CanRecordingCommandChange)
                        .ObservesProperty(() => CanRecordingCommandChange));
            }
        }

        private void ExecuteRecord()
        {
            _store.Dispatch(new StartRecordAction());
        }

        private void ExecuteStop()
        {
            _store.Dispatch(new StopRecordAction());
        }

        private void StateChanged()
        {
            var applicationState = _store.GetState().ApplicationState;

            // Only changes to groups or cameras can change which cameras are controlled. Other
            // ApplicationState changes are ignored here.
            if (applicationState.GroupList.IsChanged || applicationState.CameraList.IsChanged)
            {
                UpdateMediaRecordingCanControl();
            }
        }

        private void InfoStateChanged()
        {
            // One camera entry with any of these fields changed is enough to trigger a full
            // recalculation. An empty table never triggers one.
            if (_store.GetState().InformationState.CameraInformationTable.Any(t =>
                t.Value.CanUseMediaRecording.IsChanged ||
                t.Value.MediaRecording.IsChanged ||
                t.Value.CanUseMediaRecordingCommand.IsChanged ||
                t.Value.RecordingCommand.IsChanged ||
                t.Value.RecordingStatus.IsChanged ||
                t.Value.RecordingMode.IsChanged))
            {
                UpdateMediaRecordingCanControl();
            }
        }

        /// <summary>
        /// Starts every flag as false and can only move a flag to true through a matching camera.
        /// So no selected group, no controlled camera, or no connectable camera leaves everything
        /// disabled.
        /// </summary>
        private void UpdateMediaRecordingCanControl()
        {
            var canRecord = false;
            var canRecordStop = false;
            var canRecordStart = false;
            var canRecordingCommandChange = false;
            var isRecordingCommandOnSelected = false;

            var currentState = _store.GetState();

            // SingleOrDefault returns null when no group is selected and throws when more than one
            // is selected.
            var selectedGroup = currentState.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
            // The `is var` pattern always matches; it only names the filtered sequence so the
            // Count check can use it.
            var hasControlTarget = selectedGroup != null && selectedGroup.GroupCameraList.Where(c => c.DoesControl) is var controlTargets && controlTargets.Count() >= 1;
            if (hasControlTarget)
            {
                // The selected group is looked up again here. The `!` only silences the nullable
                // warning, because hasControlTarget already proved that the group exists.
                foreach (var targetCamera in currentState.ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected)?.GroupCameraList.Where(c => c.DoesControl)!)
                {
                    var camera = currentState.ApplicationState.CameraList.Entity.SingleOrDefault(c => c.MacAddress == targetCamera.MacAddress);
                    // A controlled camera with no entry in the information table adds nothing to
                    // any flag.
                    if (currentState.InformationState.CameraInformationTable.TryGetValue(targetCamera.MacAddress, out var info))
                    {
                        // A camera that is missing from CameraList gives null, fails this check,
                        // and is skipped.
                        if (camera?.State == CameraState.Connectable)
                        {
                            if (info.CanUseMediaRecording.Entity)
                            {
                                // Recording is offered only when the camera's RecStateList
                                // contains both On and Off.
                                if (info.MediaRecording.Entity.RecStateList.Any(m => m == RecState.On))
                                {
                                    if (info.MediaRecording.Entity.RecStateList.Any(m => m == RecState.Off))
                                    {
                                        canRecord = true;
                                        // Trace: when CurrentRecState is On and the mode is not
                                        // Frame, only stop is enabled. In Frame mode, start is
                                        // enabled and stop is not, whatever the current state is.
                                        if (info.MediaRecording.Entity.CurrentRecState == RecState.On && info.RecordingMode.Entity != MediaRecordingMode.Frame)
                                        {
                                            canRecordStop = true;
                                        }
                                        if (info.MediaRecording.Entity.CurrentRecState == RecState.Off || info.RecordingMode.Entity == MediaRecordingMode.Frame)
                                        {
                                            canRecordStart = true;
                                        }
                                    }
                                }
                            }
                            // With two or more controlled cameras, the command toggle is always
                            // disabled and shown as off. Only a group that controls a single
                            // camera can reach the branches below.
                            if (currentState.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() > 1)
                            {
                                canRecordingCommandChange = false;
                                isRecordingCommandOnSelected = false;
                            }
                            else if (info.RecordingMode.Entity != MediaRecordingMode.None && info.RecordingMode.Entity != MediaRecordingMode.Pre)
                            {
                                // Any recording mode other than None or Pre locks the toggle in
                                // the off position.
                                canRecordingCommandChange = false;
                                isRecordingCommandOnSelected = false;
                            }
                            else if (info.RecordingStatus.Entity == MediaRecordingStatus.Recording)
                            {
                                // While the camera is recording, the toggle shows the current
                                // command but cannot be changed.
                                canRecordingCommandChange = false;
                                isRecordingCommandOnSelected = info.RecordingCommand.Entity == MediaRecordingCommand.On;
                            }
                            else if (info.CanUseMediaRecordingCommand.Entity)
                            {
                                // When CanUseMediaRecordingCommand is false, no branch matches,
                                // and both toggle flags stay false.
                                canRecordingCommandChange = true;
                                isRecordingCommandOnSelected = info.RecordingCommand.Entity == MediaRecordingCommand.On;
                            }
                        }
                    }
                }
            }
            // Properties are assigned only after the loop, so each one raises PropertyChanged at
            // most once per recalculation, and only when its value differs.
            CanRecord = canRecord;
            CanRecordStart = canRecordStart;
            CanRecordStop = canRecordStop;
            CanRecordingCommandChange = canRecordingCommandChange;
            IsRecordingCommandOnSelected = isRecordingCommandOnSelected;
            // Must come after the assignments above, because it reads CanRecord and
            // CanRecordingCommandChange.
            CanControl = CanRecord || CanRecordingCommandChange;
        }

        private void ChangeRecordingCommand(bool? mode)
        {
            if (mode == null) { return; }
            // true maps to MediaRecordingCommand.On and false maps to Off.
            _store.Dispatch(new RecordingCommandChangedAction { Mode = mode.Value ? MediaRecordingCommand.On : MediaRecordingCommand.Off });
        }
    }
}
