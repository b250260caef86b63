/*
 * Drives the export dialog: the user picks which settings sections to save and chooses a file, and
 * an export action is dispatched to the Redux store. The section flags start as true and are
 * overwritten from the dialog parameters on open. The export command is enabled only while
 * CanExportClick, computed from those flags, is true. A subscription to ApplicationState changes
 * closes the dialog with OK once the store marks the export result as changed, and then a finished
 * action is dispatched. That subscription is disposed when the dialog closes.
 */
using System;
using System.Reactive.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Interactions;
using MultiCameraController.Models.States;
using MultiCameraController.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;

namespace MultiCameraController.ViewModels
{
    public class ExportDialogViewModel : BindableBase, IDialogAware
    {
        private readonly IStore<State> _store;
        private readonly ICommonFileDialogService _commonFileDialogService;
        /// <summary>
        /// Created in the constructor and disposed in OnDialogClosed; without the dispose,
        /// StateChanged would keep firing after the dialog is gone.
        /// </summary>
        private readonly IDisposable _unsubscriber;

        private bool _canExportClick;
        private DelegateCommand _onExportButtonClicked;
        private DelegateCommand _onCancelButtonClicked;
        private DelegateCommand _isCheckChanged;

        private readonly SaveFileDialogSettings _saveFileDialogSettings = new()
        {
            Filter = Resources.fileFileterJson,
            Title = Resources.saveFile,
        };

        private bool _doesExportCameraList = true;
        private bool _doesExportKeyAssignment = true;
        private bool _doesExportJoystickKeyAssignment = true;
        private bool _doesExportPTDirection = true;
        private bool _doesExportApplicationConfig = true;

        public ExportDialogViewModel(IStore<State> store, ICommonFileDialogService commonFileDialogService)
        {
            _store = store;
            _commonFileDialogService = commonFileDialogService;

            // Emits only when ApplicationState compares unequal to the last value seen, so changes
            // to other parts of the state do not reach StateChanged.
            _unsubscriber = _store.DistinctUntilChanged(state => new { state.ApplicationState })
                .Subscribe(_ => StateChanged());

            // Computes the initial enable state from the default flags, which are all true, so
            // export starts enabled.
            UpdateCanExportClick();
        }

        public event Action<IDialogResult> RequestClose;

        public bool DoesExportCameraList
        {
            get => _doesExportCameraList;
            set => SetProperty(ref _doesExportCameraList, value);
        }

        public bool DoesExportApplicationConfig
        {
            get => _doesExportApplicationConfig;
            set => SetProperty(ref _doesExportApplicationConfig, value);
        }

        public bool DoesExportKeyAssignment
        {
            get => _doesExportKeyAssignment;
            set => SetProperty(ref _doesExportKeyAssignment, value);
        }

        public bool DoesExportJoystickKeyAssignment
        {
            get => _doesExportJoystickKeyAssignment;
            set => SetProperty(ref _doesExportJoystickKeyAssignment, value);
        }

        public bool DoesExportPTDirection
        {
            get => _doesExportPTDirection;
            set => SetProperty(ref _doesExportPTDirection, value);
        }

        public bool CanExportClick
        {
            get => _canExportClick;
            set => SetProperty(ref _canExportClick, value);
        }

        /// <summary>
        /// ObservesProperty re-evaluates CanExecute whenever CanExportClick raises PropertyChanged,
        /// which enables or disables the button.
        /// </summary>
        public DelegateCommand OnExportButtonClicked => _onExportButtonClicked ??=
            new DelegateCommand(ShowSaveFileDialog, ()=> CanExportClick).
                  ObservesProperty(() => CanExportClick);

        /// <summary>
        /// The flag setters do not recompute CanExportClick; it is refreshed only when this command
        /// runs or in the constructor.
        /// </summary>
        public DelegateCommand IsCheckChanged => _isCheckChanged ?? (_isCheckChanged = new DelegateCommand(() => UpdateCanExportClick()));

        public DelegateCommand OnCancelButtonClicked => _onCancelButtonClicked ?? (_onCancelButtonClicked = new DelegateCommand(() => CloseDialog(false)));

        public string Title => Resources.export;

        public bool CanCloseDialog() => true;

        public void OnDialogClosed() => _unsubscriber.Dispose();

        /// <summary>
        /// Three flags share the DoesExportUserConfig key. From the control setting window the
        /// parameters are CameraList false, UserConfig true and ApplicationConfig false, so only
        /// the key, joystick and PT direction flags end up true.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            DoesExportCameraList = parameters.GetValue<bool>("DoesExportCameraList");
            DoesExportKeyAssignment = parameters.GetValue<bool>("DoesExportUserConfig");
            DoesExportJoystickKeyAssignment = parameters.GetValue<bool>("DoesExportUserConfig");
            DoesExportPTDirection = parameters.GetValue<bool>("DoesExportUserConfig");
            DoesExportApplicationConfig = parameters.GetValue<bool>("DoesExportApplicationConfig");
        }

        private void ShowSaveFileDialog()
        {
            // Cancelling the save dialog dispatches nothing and leaves this dialog open.
            if (_commonFileDialogService.ShowDialog(_saveFileDialogSettings))
            {
                DispatchExportButtonClickedAction(_saveFileDialogSettings.FileName);
            }
        }

        private void DispatchExportButtonClickedAction(string filePath)
        {
            _store.Dispatch(new ExportButtonClickedAction
            {
                FilePath = filePath,
                DoesSaveCameraList = DoesExportCameraList,
                DoesSaveKeyAssignment = DoesExportKeyAssignment,
                DoesSaveJoystickKeyAssignment = DoesExportJoystickKeyAssignment,
                DoesSavePTDirection = DoesExportPTDirection,
                DoesSaveApplicationConfig = DoesExportApplicationConfig,
            });
        }

        private void UpdateCanExportClick()
        {
            // For example, if all five flags are false the result is false and export is disabled;
            // any single true flag enables it.
            CanExportClick = DoesExportCameraList || DoesExportApplicationConfig || DoesExportKeyAssignment || DoesExportJoystickKeyAssignment || DoesExportPTDirection;
        }

        private void CloseDialog(bool isOK = true)
        {
            RequestClose?.Invoke(
                new DialogResult(isOK ? ButtonResult.OK : ButtonResult.Cancel));
        }

        /// <summary>
        /// Only IsChanged is tested, not the wrapped value, so any change to the export result
        /// closes the dialog with OK before ExportFinishedAction is dispatched.
        /// </summary>
        private void StateChanged()
        {
            var state = _store.GetState();
            if (state.ApplicationState.DoesExportSuccess.IsChanged)
            {
                CloseDialog();

                _store.Dispatch(new ExportFinishedAction());
            }
        }
    }
}
