/*
 * Mirrors a Redux store's application, auto-loop config and auto-loop info slices onto bindable
 * flags for an auto-loop panel, and turns button clicks into store actions. The constructor
 * subscribes one handler to each slice. Group changes decide whether exactly one camera is under
 * control; config changes drive UpdateControlEnable, which picks the loop selection for that
 * camera's MAC and then hands the camera's info record to StartStopStatusChanged, which sets the
 * Start, Stop, warning and settings flags. The field _selectNumber is shared state: several
 * handlers write it, and StartStopStatusChanged and StartAutoLoop read it. Command availability
 * follows the flags through Prism's ObservesProperty.
 */
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Redux;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using MultiCameraController.Models.Middlewares;
using MultiCameraController.Actions;
using Prism.DryIoc;

namespace MultiCameraController.ViewModels
{
	/// <summary>
	/// Keeps no copy of store data beyond the bound flags and _selectNumber; every handler rereads
	/// the store through GetState.
	/// </summary>
	public class CameraOperationAutoLoopViewModel : BindableBase
	{
		#region public
		/// <summary>
		/// True only when the selected group has exactly one camera with DoesControl set.
		/// StateChanged sets it, and it gates the config and info handlers and the setting-page
		/// command.
		/// </summary>
		public bool IsSingleControlCamera
		{
			get => _isSingleControlCamera; 
            set => SetProperty(ref _isSingleControlCamera, value);
        }
        /// <summary>
        /// Serves as the can-execute of the five loop-number commands. UpdateControlEnable sets it
        /// true only when the camera's config exists and its IsExecuteAutoLoop entity is true.
        /// </summary>
        public bool CanAutoLoopApplicationControl
        {
            get => _canAutoLoopApplicationControl;
            set => SetProperty(ref _canAutoLoopApplicationControl, value);
        }

        /// <summary>
        /// Only StartStopStatusChanged writes this. It is false whenever the execute status is
        /// Running, Stop or Stopping.
        /// </summary>
        public bool CanAutoLoopSettingButtonsEnable
        {
            get => _canAutoLoopSettingButtonsEnable;
            set => SetProperty(ref _canAutoLoopSettingButtonsEnable, value);

        }

        /// <summary>
        /// One of five radio-style flags. Every writer clears all five before raising one, so at
        /// most one is true at a time.
        /// </summary>
        public bool DoesAutoLoop1Selected
        {
            get => _doesAutoLoop1Selected;
            set => SetProperty(ref _doesAutoLoop1Selected, value);
        }

        public bool DoesAutoLoop2Selected
        {
            get => _doesAutoLoop2Selected;
            set => SetProperty(ref _doesAutoLoop2Selected, value);
        }

        public bool DoesAutoLoop3Selected
        {
            get => _doesAutoLoop3Selected;
            set => SetProperty(ref _doesAutoLoop3Selected, value);
        }

        public bool DoesAutoLoop4Selected
        {
            get => _doesAutoLoop4Selected;
            set => SetProperty(ref _doesAutoLoop4Selected, value);
        }

        public bool DoesAutoLoop5Selected
        {
            get => _doesAutoLoop5Selected;
            set => SetProperty(ref _doesAutoLoop5Selected, value);
        }

        /// <summary>
        /// Holds the name of the last used loop, looked up from LoopNameList by its number. It is
        /// set to empty when there is no selection, the camera is not controlled, or execution is
        /// turned off.
        /// </summary>
        public string SelectedLoopName { 
            get => _selectedLoopName; 
            set => SetProperty(ref _selectedLoopName, value);
        }

        /// <summary>
        /// Also the can-execute of OnStartClicked, so setting it enables or disables the Start
        /// command directly.
        /// </summary>
        public bool IsClickableStartButton {
            get => _isClickableStartButton; 
            set => SetProperty(ref _isClickableStartButton, value);
        }

        public bool IsClickableStopButton {
            get => _isClickableStopButton; 
            set => SetProperty(ref _isClickableStopButton , value);
        }

        public bool IsWarningIconVisible {
            get => _isWarningIconVisible; 
            set => SetProperty(ref _isWarningIconVisible, value);
        }

        /// <summary>
        /// Each command is created on the first get and cached in its field. ObservesProperty makes
        /// Prism re-query CanExecute when CanAutoLoopApplicationControl raises PropertyChanged.
        /// Each of the five commands passes its own fixed number to ChangeAutoLoopNumber.
        /// </summary>
        public DelegateCommand On1ButtonClicked => _on1ButtonClicked ?? (_on1ButtonClicked = new DelegateCommand(() => {
            ChangeAutoLoopNumber(1);
        }, () => CanAutoLoopApplicationControl).ObservesProperty(() => CanAutoLoopApplicationControl));

        public DelegateCommand On2ButtonClicked => _on2ButtonClicked ?? (_on2ButtonClicked = new DelegateCommand(() => {
            ChangeAutoLoopNumber(2);
        }, () => CanAutoLoopApplicationControl).ObservesProperty(() => CanAutoLoopApplicationControl));

        public DelegateCommand On3ButtonClicked => _on3ButtonClicked ?? (_on3ButtonClicked = new DelegateCommand(() => {
            ChangeAutoLoopNumber(3);
        }, () => CanAutoLoopApplicationControl).ObservesProperty(() => CanAutoLoopApplicationControl));

        public DelegateCommand On4ButtonClicked => _on4ButtonClicked ?? (_on4ButtonClicked = new DelegateCommand(() => {
            ChangeAutoLoopNumber(4);
        }, () => CanAutoLoopApplicationControl).ObservesProperty(() => CanAutoLoopApplicationControl));

        public DelegateCommand On5ButtonClicked => _on5ButtonClicked ?? (_on5ButtonClicked = new DelegateCommand(() => {
            ChangeAutoLoopNumber(5);
        }, () => CanAutoLoopApplicationControl).ObservesProperty(() => CanAutoLoopApplicationControl));

        /// <summary>
        /// Enabled only while IsClickableStartButton is true; StartStopStatusChanged decides that
        /// value.
        /// </summary>
        public DelegateCommand OnStartClicked => _onStartClicked ?? (_onStartClicked = new DelegateCommand(() => {
            StartAutoLoop();
        }, () => IsClickableStartButton).ObservesProperty(() => IsClickableStartButton));

        /// <summary>
        /// Enabled only while IsClickableStopButton is true; the Stop action it dispatches carries
        /// no loop number or MAC.
        /// </summary>
        public DelegateCommand OnStopClicked => _onStopClicked ?? (_onStopClicked = new DelegateCommand(() =>
        {
            StopAutoLoop();
        }, () => IsClickableStopButton).ObservesProperty(() => IsClickableStopButton));

        /// <summary>
        /// UpdateControlEnable copies IsExecuteAutoLoop into this flag and clears it when the
        /// camera has no usable config.
        /// </summary>
        public bool CanAddonSettingPageButtonOn
        {
            get => _canAddonSettingPageButtonOn;
            set => SetProperty(ref _canAddonSettingPageButtonOn, value);
        }

        /// <summary>
        /// Gated by IsSingleControlCamera rather than by the loop flags, so the setting page can be
        /// opened even while auto-loop execution is off.
        /// </summary>
        public DelegateCommand OnAutoLoopSettingClicked => _onAutoLoopSettingClicked ?? (_onAutoLoopSettingClicked = new DelegateCommand(() => {
            SettingPageAccess();
        }, () => IsSingleControlCamera).ObservesProperty(() => IsSingleControlCamera));
        #endregion

        #region private
        private readonly IStore<State> _store;
        private bool _canAutoLoopApplicationControl;
        private bool _canAutoLoopSettingButtonsEnable;
        private bool _canAddonSettingPageButtonOn;  //アドオンの設定ページを表示//
        private bool _doesAutoLoop1Selected;
        private bool _doesAutoLoop2Selected;
        private bool _doesAutoLoop3Selected;
        private bool _doesAutoLoop4Selected;
        private bool _doesAutoLoop5Selected;
        private bool _isClickableStartButton;
        private bool _isClickableStopButton;
        private bool _isWarningIconVisible;         //警告アイコン表示フラグ
        private bool _isSingleControlCamera;
        private string _selectedLoopName = string.Empty;
        
        private DelegateCommand? _on1ButtonClicked;
        private DelegateCommand? _on2ButtonClicked;
        private DelegateCommand? _on3ButtonClicked;
        private DelegateCommand? _on4ButtonClicked;
        private DelegateCommand? _on5ButtonClicked;

        private DelegateCommand? _onStartClicked;
        private DelegateCommand? _onStopClicked;
        private DelegateCommand? _onAutoLoopSettingClicked;

        /// <summary>
        /// Zero means no loop is selected; 1 to 5 match the five buttons. StartStopStatusChanged
        /// uses it to find the runnable entry, and StartAutoLoop sends it as the loop to run.
        /// </summary>
        private int _selectNumber = 0;

        #endregion

        /// <summary>
        /// Each DistinctUntilChanged wraps a single slice in an anonymous object, which compares
        /// its members with Equals. A handler therefore runs only when its own slice compares
        /// unequal to the previous one, not on every dispatch.
        /// </summary>
        public CameraOperationAutoLoopViewModel(IStore<State> store) {
            _store = store;
            _store.DistinctUntilChanged(state => new
            {
                state.ApplicationState,
            })
                .Subscribe(_ => StateChanged());

            _store.DistinctUntilChanged(state => new
            {
                state.AutoLoopConfigState,
            })
                .Subscribe(_ => AutoLoopConfigStateChanged());

            _store.DistinctUntilChanged(state => new
            {
                state.AutoLoopInfoState,
            })
                .Subscribe(_ => AutoLoopInfoStateChanged());
        }

        /// <summary>
        /// Dispatches nothing when no group is selected, because the null count compared with 1 is
        /// false. It also dispatches nothing when zero or several cameras are controlled.
        /// </summary>
        private void SettingPageAccess()
        {
            var selectedGroup = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
            if (selectedGroup?.GroupCameraList.Count(c => c.DoesControl) == 1)
            {
                var selectedCamera = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected);
                // The count check above guarantees exactly one controlling camera, so
                // SingleOrDefault finds it here.
                var targetCameraMac = selectedCamera?.GroupCameraList.SingleOrDefault(c => c.DoesControl)?.MacAddress;

                _store.Dispatch(new AutoLoopSettingPageLinkClickedAction()
                {
                    MacAddress = targetCameraMac
                });
            }
        }

        /// <summary>
        /// Acts only when the group list is marked IsChanged. Single assumes exactly one selected
        /// group and throws if there are none or several.
        /// </summary>
        private void StateChanged()
        {
            var state = _store.GetState();
            if (state.ApplicationState.GroupList.IsChanged)
            {
                IsSingleControlCamera = state.ApplicationState.GroupList.Entity.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Count() == 1;
                // With one controlled camera everything is recomputed. Otherwise all selection,
                // Start and Stop, and the warning are cleared, so nothing stays enabled for a
                // multi-camera or empty selection.
                if (IsSingleControlCamera)
                {
                    UpdateControlEnable();
                }
                else
                {
                    CanAutoLoopApplicationControl = false;
                    DoesAutoLoop1Selected = DoesAutoLoop2Selected = DoesAutoLoop3Selected = DoesAutoLoop4Selected = DoesAutoLoop5Selected = false;
                    _selectNumber = 0;
                    SelectedLoopName = string.Empty;
                    IsClickableStartButton = IsClickableStopButton = false;
                    IsWarningIconVisible = false;
                }
            }
        }

        /// <summary>
        /// Ignored unless a single camera is controlled. The early return covers the case where no
        /// controlling camera is found in the selected group.
        /// </summary>
        private void AutoLoopConfigStateChanged()
        {
            var state = _store.GetState();
            if (IsSingleControlCamera)
            {
                if (_store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.SingleOrDefault(c => c.DoesControl) == null)
                {
                    return;
                }
                var targetMac = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.SingleOrDefault(c => c.DoesControl).MacAddress;
                // When the MAC has no config entry, the loop selection and name are cleared and
                // the loop buttons are disabled. The Start and Stop flags are left as they were.
                if (state.AutoLoopConfigState.AutoLoopConfigTable.TryGetValue(targetMac, out AutoLoopConfig info))
                {
                    // Turning execution off clears the name first, and UpdateControlEnable then
                    // disables the controls. Turning it on recomputes the selection from
                    // LastUsedLoopNo.
                    if (info.IsExecuteAutoLoop.IsChanged)
                    {
                        if (!info.IsExecuteAutoLoop.Entity)
                        {
                            SelectedLoopName = string.Empty;
                        }
                        UpdateControlEnable();
                    }
                    // A new last-used number only needs the full recompute, which moves the radio
                    // selection and _selectNumber to that loop.
                    if (info.LastUsedLoopNo.IsChanged)
                    {
                        UpdateControlEnable();
                    }
                    if (info.LoopNameList.IsChanged && info.LoopNameList.Entity.Count > 0)
                    {
                        // LoopNameList is keyed by loop number, so LastUsedLoopNo looks up its
                        // name directly; a number it does not list shows no name.
                        SelectedLoopName = info.LoopNameList.Entity.GetValueOrDefault(info.LastUsedLoopNo.Entity, string.Empty);
                    }
                }
                else
                {
                    CanAutoLoopApplicationControl = false;
                    DoesAutoLoop1Selected = DoesAutoLoop2Selected = DoesAutoLoop3Selected = DoesAutoLoop4Selected = DoesAutoLoop5Selected = false;
                    _selectNumber = 0;
                    SelectedLoopName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Runs only while a single camera is controlled and its loop control is enabled. Otherwise
        /// info updates leave the flags exactly as UpdateControlEnable last set them.
        /// </summary>
        private void AutoLoopInfoStateChanged()
        {
            var state = _store.GetState();
            if (IsSingleControlCamera && CanAutoLoopApplicationControl)
            {
                if (_store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.SingleOrDefault(c => c.DoesControl) == null)
                {
                    return;
                }
                var targetMac = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.SingleOrDefault(c => c.DoesControl).MacAddress;
                // With no info entry for the camera, both buttons are disabled and the warning
                // flag is left unchanged.
                if (targetMac != null && state.AutoLoopInfoState.AutoLoopInfoTable.TryGetValue(targetMac, out AutoLoopInfo info))
                {
                    StartStopStatusChanged(info);
                }
                else
                {
                    IsClickableStartButton = IsClickableStopButton = false;
                }
            }
        }

        /// <summary>
        /// Sets the Start, Stop, warning and settings flags from the runnable list, the execute
        /// status and the mode. For example, with entries numbered 1 to 5, entry 2 executable,
        /// _selectNumber 2 and status Ready, Start is enabled, Stop is disabled, settings are
        /// enabled and the warning is hidden. With status Running, Start is disabled and Stop is
        /// enabled.
        /// </summary>
        private void StartStopStatusChanged(AutoLoopInfo info)
        {
            if (info.Runnable.Entity.RunnableList.Count() > 0)
            {
                // When no entry's Number equals _selectNumber (for example _selectNumber is 0 after
                // a reset), the selection reads as not executable.
                if (info.Runnable.Entity.RunnableList.SingleOrDefault(l => l.Number == _selectNumber)?.IsExecutable == true)
                {
                    IsWarningIconVisible = false;
                    // Stop is grouped with Running and Stopping, so in any of these three statuses
                    // Start stays disabled and Stop remains available.
                    if (info.ExecuteStatus.Entity == AutoLoopExecuteState.Running ||
                        info.ExecuteStatus.Entity == AutoLoopExecuteState.Stop ||
                        info.ExecuteStatus.Entity == AutoLoopExecuteState.Stopping)
                    {
                        IsClickableStartButton = false;
                        IsClickableStopButton = true;
                        CanAutoLoopSettingButtonsEnable = false;
                    }
                    else
                    {
                        IsClickableStartButton = true;
                        IsClickableStopButton = false;
                        CanAutoLoopSettingButtonsEnable = true;
                    }
                }
                else    //選択が取れない場合
                {
                    // The selected loop is not executable while a run is active. Periodical mode
                    // keeps Stop usable without a warning; any other mode disables both buttons
                    // and shows the warning.
                    if (info.ExecuteStatus.Entity == AutoLoopExecuteState.Running ||
                        info.ExecuteStatus.Entity == AutoLoopExecuteState.Stop ||
                        info.ExecuteStatus.Entity == AutoLoopExecuteState.Stopping)
                    {
                        //連続撮影中は何もしない（警告アイコンを見せない）
                        if (info.ExecuteMode.Entity == AutoLoopExecuteMode.Periodical)
                        {
                            IsWarningIconVisible = false;
                            IsClickableStartButton = false;
                            IsClickableStopButton = true;
                        }
                        else
                        {
                            IsClickableStartButton = IsClickableStopButton = false;
                            IsWarningIconVisible = true;
                        }
                        CanAutoLoopSettingButtonsEnable = false;
                    }
                    else
                    {
                        // When idle with a non-executable selection, both buttons are disabled and
                        // the warning is shown, but settings stay enabled so the user can pick
                        // another loop.
                        IsClickableStartButton = IsClickableStopButton = false;
                        IsWarningIconVisible = true;
                        CanAutoLoopSettingButtonsEnable = true;
                    }
                }
            }
            else
            {
                // An empty runnable list never shows the warning. A status other than Ready,
                // Running, Stop or Stopping leaves the buttons and settings flag unchanged.
                IsWarningIconVisible = false;
                if (info.ExecuteStatus.Entity == AutoLoopExecuteState.Ready)
                {
                    IsClickableStartButton = true;
                    IsClickableStopButton = false;
                    CanAutoLoopSettingButtonsEnable = true;
                }
                else if (info.ExecuteStatus.Entity == AutoLoopExecuteState.Running ||
                        info.ExecuteStatus.Entity == AutoLoopExecuteState.Stop ||
                        info.ExecuteStatus.Entity == AutoLoopExecuteState.Stopping)
                {
                    IsClickableStartButton = false;
                    IsClickableStopButton = true;
                    CanAutoLoopSettingButtonsEnable = false;
                }
            }
        }

        /// <summary>
        /// Works in two phases: the config decides the selection and loop-button availability, then
        /// the info record decides Start and Stop. The second phase runs even when the first one
        /// disabled everything.
        /// </summary>
        private void UpdateControlEnable()
        {
            var state = _store.GetState();
            var targetMac = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.SingleOrDefault(c => c.DoesControl).MacAddress;
            if (targetMac != null && state.AutoLoopConfigState.AutoLoopConfigTable.TryGetValue(targetMac, out AutoLoopConfig info) && info.IsExecuteAutoLoop.Entity)
            {
                CanAutoLoopApplicationControl = true;
                // Clearing all five flags first keeps at most one selected when the switch below
                // raises one.
                DoesAutoLoop1Selected = DoesAutoLoop2Selected = DoesAutoLoop3Selected = DoesAutoLoop4Selected = DoesAutoLoop5Selected = false;

                // Always true in this branch, because the condition above required
                // IsExecuteAutoLoop.Entity.
                CanAddonSettingPageButtonOn = info.IsExecuteAutoLoop.Entity;

                // A LastUsedLoopNo outside 1 to 5 matches no case, leaving _selectNumber at 0 with
                // no button selected. For example, with a value of 7, StartStopStatusChanged finds
                // no entry numbered 0 and, when the list is not empty, treats the selection as not
                // executable.
                _selectNumber = 0;
                switch (info.LastUsedLoopNo.Entity)
                {
                    case 1:
                        DoesAutoLoop1Selected = true;
                        _selectNumber = 1;
                        break;
                    case 2:
                        DoesAutoLoop2Selected = true;
                        _selectNumber = 2;
                        break;
                    case 3:
                        DoesAutoLoop3Selected = true;
                        _selectNumber = 3;
                        break;
                    case 4:
                        DoesAutoLoop4Selected = true;
                        _selectNumber = 4;
                        break;
                    case 5:
                        DoesAutoLoop5Selected = true;
                        _selectNumber = 5;
                        break;
                }
                // The name is looked up only when a loop number above zero is stored and names
                // exist; otherwise, or when the names do not list that number, it is cleared.
                SelectedLoopName = (info.LastUsedLoopNo.Entity > 0 && info.LoopNameList.Entity.Count > 0) ? info.LoopNameList.Entity.GetValueOrDefault(info.LastUsedLoopNo.Entity, string.Empty) : string.Empty;
            }
            else
            {
                // Missing config or execution turned off disables all loop controls. The warning
                // is decided by the info phase below.
                CanAutoLoopApplicationControl = false;
                DoesAutoLoop1Selected = DoesAutoLoop2Selected = DoesAutoLoop3Selected = DoesAutoLoop4Selected = DoesAutoLoop5Selected = false;
                SelectedLoopName = string.Empty;
                IsClickableStopButton = IsClickableStartButton = false;
                CanAddonSettingPageButtonOn = false;
            }
            if (targetMac != null && state.AutoLoopInfoState.AutoLoopInfoTable.TryGetValue(targetMac, out AutoLoopInfo autoLoopInfo))
            {
                StartStopStatusChanged(autoLoopInfo);
            }
            else
            {
                // With no info record for the camera, the warning is shown and both buttons are
                // disabled, whatever the config phase decided.
                IsClickableStopButton = IsClickableStartButton = false;
                IsWarningIconVisible = true;
            }
        }

        /// <summary>
        /// Updates the local selection before dispatching the number together with the controlled
        /// camera's MAC. A number outside 1 to 5 clears the selection and dispatches nothing. Start
        /// and Stop are not recomputed here; they follow the next info or config change the
        /// handlers see.
        /// </summary>
        private void ChangeAutoLoopNumber(int clickNum)
        {
            DoesAutoLoop1Selected = DoesAutoLoop2Selected = DoesAutoLoop3Selected = DoesAutoLoop4Selected = DoesAutoLoop5Selected = false;
            _selectNumber = 0;
            var targetMac = _store.GetState().ApplicationState.GroupList.Entity.SingleOrDefault(g => g.IsSelected).GroupCameraList.SingleOrDefault(c => c.DoesControl).MacAddress;
            switch (clickNum)
            {
                case 1:
                    _selectNumber = 1;
                    DoesAutoLoop1Selected = true;
                    _store.Dispatch(new SelectLoopNumberChangedAction() { MacAddress = targetMac, Number = _selectNumber});
                    break;
                case 2:
                    _selectNumber = 2;
                    DoesAutoLoop2Selected = true;
                    _store.Dispatch(new SelectLoopNumberChangedAction() { MacAddress = targetMac, Number = _selectNumber });
                    break;
                case 3:
                    _selectNumber = 3;
                    DoesAutoLoop3Selected = true;
                    _store.Dispatch(new SelectLoopNumberChangedAction() { MacAddress = targetMac, Number = _selectNumber });
                    break;
                case 4:
                    _selectNumber = 4;
                    DoesAutoLoop4Selected = true;
                    _store.Dispatch(new SelectLoopNumberChangedAction() { MacAddress = targetMac, Number = _selectNumber });
                    break;
                case 5:
                    _selectNumber = 5;
                    DoesAutoLoop5Selected = true;
                    _store.Dispatch(new SelectLoopNumberChangedAction() { MacAddress = targetMac, Number = _selectNumber });
                    break;
            }
        }

        private void StartAutoLoop() 
        {
            // Sends whatever _selectNumber holds, without a MAC. For example, with an empty
            // runnable list, status Ready and no loop selected, Start is enabled and this
            // dispatches Number 0.
            _store.Dispatch(new StartLoopButtonClickedAction() { Number = _selectNumber });
        }

        private void StopAutoLoop() 
        {
            _store.Dispatch(new StopLoopButtonClickedAction());
        }
    }
}
