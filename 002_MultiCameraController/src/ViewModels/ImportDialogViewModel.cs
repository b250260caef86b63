/*
 * Backs the import dialog, where the user picks which configuration sections to import. At
 * construction it reads the store's ImportConfig, so sections missing from the import file become
 * unselectable and unchecked, and the Import button is enabled only while at least one section is
 * checked. The Import button dispatches ImportButtonClickedAction. The store subscription then
 * calls StateChanged, which sends the full selection when ImportConfig reports Ready and closes
 * the dialog with OK when it reports Done. OnDialogClosed disposes that subscription.
 */
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace MultiCameraController.ViewModels
{
    public class ImportDialogViewModel : BindableBase, IDialogAware
    {
        private readonly Redux.IStore<State> _store;
        /// <summary>
        /// Store subscription created in the constructor and disposed only in OnDialogClosed, so
        /// StateChanged keeps running until Prism closes the dialog.
        /// </summary>
        private readonly IDisposable _unsubscriber;

        private bool _canImportClick;
        private DelegateCommand _onImportButtonClicked;
        private DelegateCommand _onCancelButtonClicked;
        private DelegateCommand _isCheckChanged;

        /// <summary>
        /// Every section starts checked; the constructor clears those the import file does not
        /// contain.
        /// </summary>
        private bool _doesImportCameraList = true;
        private bool _doesImportKeyAssignment = true;
        private bool _doesImportJoystickKeyAssignment = true;
        private bool _doesImportPTDirection = true;
        private bool _doesImportApplicationConfig = true;

        /// <summary>
        /// Start true, but the constructor overwrites all five from the ImportConfig Exist flags.
        /// </summary>
        private bool _canImportCameraList = true;
        private bool _canImportKeyAssignment = true;
        private bool _canImportJoystickKeyAssignment = true;
        private bool _canImportPTDirection = true;
        private bool _canImportApplicationConfig = true;

        public ImportDialogViewModel(Redux.IStore<State> store)
        {
            _store = store;

            _unsubscriber = _store
                .DistinctUntilChanged(state => new AfterImmediatelyState<ApplicationState>(state.ApplicationState))
                .Subscribe((_) => StateChanged());

            // The Can flags clear the Does flags they disable, so the Import button follows them.
            UpdateCanSelectImportTarget();
            // Must run after UpdateCanSelectImportTarget, because the Does setters do not
            // recompute CanImportClick. Example: a file with only a camera list leaves only
            // DoesImportCameraList true, so CanImportClick is true.
            UpdateCanImportClick();

        }

        /// <summary>
        /// Raised by CloseDialog with OK or Cancel; Prism's dialog service listens to it to close
        /// the window.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The Does setters only raise PropertyChanged. CanImportClick is recomputed by the
        /// IsCheckChanged command or by the constructor, not here.
        /// </summary>
        public bool DoesImportCameraList
        {
            get { return _doesImportCameraList; }
            set { SetProperty(ref _doesImportCameraList, value); }
        }

        public bool DoesImportKeyAssignment
        {
            get { return _doesImportKeyAssignment; }
            set { SetProperty(ref _doesImportKeyAssignment, value); }
        }
        public bool DoesImportJoystickKeyAssignment
        {
            get { return _doesImportJoystickKeyAssignment; }
            set { SetProperty(ref _doesImportJoystickKeyAssignment, value); }
        }
        public bool DoesImportPTDirection
        {
            get { return _doesImportPTDirection; }
            set { SetProperty(ref _doesImportPTDirection, value); }
        }

        public bool DoesImportApplicationConfig
        {
            get { return _doesImportApplicationConfig; }
            set { SetProperty(ref _doesImportApplicationConfig, value); }
        }


        public bool CanImportCameraList
        {
            get { return _canImportCameraList; }
            set
            {
                SetProperty(ref _canImportCameraList, value);
                // If value is false, the matching Does flag is forced to false. If value is true,
                // the user's choice is kept, so a box cleared earlier is not checked again. The
                // other four Can setters follow the same rule.
                DoesImportCameraList = value ? DoesImportCameraList : value;
            }
        }

        public bool CanImportKeyAssignment
        {
            get { return _canImportKeyAssignment; }
            set
            {
                SetProperty(ref _canImportKeyAssignment, value);
                DoesImportKeyAssignment = value ? DoesImportKeyAssignment : value;
            }
        }
        public bool CanImportJoystickKeyAssignment
        {
            get { return _canImportJoystickKeyAssignment; }
            set
            {
                SetProperty(ref _canImportJoystickKeyAssignment, value);
                DoesImportJoystickKeyAssignment = value ? DoesImportJoystickKeyAssignment : value;
            }
        }
        public bool CanImportPTDirection
        {
            get { return _canImportPTDirection; }
            set
            {
                SetProperty(ref _canImportPTDirection, value);
                DoesImportPTDirection = value ? DoesImportPTDirection : value;
            }
        }

        public bool CanImportApplicationConfig
        {
            get { return _canImportApplicationConfig; }
            set
            {
                SetProperty(ref _canImportApplicationConfig, value);
                DoesImportApplicationConfig = value ? DoesImportApplicationConfig : value;
            }
        }

        /// <summary>
        /// True when any Does flag is set; OnImportButtonClicked uses it as CanExecute.
        /// </summary>
        public bool CanImportClick
        {
            get { return _canImportClick; }
            set { SetProperty(ref _canImportClick, value); }
        }

        public string Title => Properties.Resources.import;

        /// <summary>
        /// Created on first access. ObservesProperty raises CanExecuteChanged whenever
        /// CanImportClick changes, so the button enables and disables with it.
        /// </summary>
        public DelegateCommand OnImportButtonClicked =>
            _onImportButtonClicked ?? (_onImportButtonClicked = new DelegateCommand(DispatchImportButtonClickedAction, () => CanImportClick).ObservesProperty(() => CanImportClick));

        /// <summary>
        /// Recomputes CanImportClick after a checkbox changes; without it the button would keep its
        /// state from construction.
        /// </summary>
        public DelegateCommand IsCheckChanged =>
            _isCheckChanged ?? (_isCheckChanged = new DelegateCommand(() =>
            {
                UpdateCanImportClick();
            }));

        /// <summary>
        /// Closes with Cancel and dispatches nothing to the store.
        /// </summary>
        public DelegateCommand OnCancelButtonClicked =>
            _onCancelButtonClicked ?? (_onCancelButtonClicked = new DelegateCommand(() => CloseDialog(false)));

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// After disposal StateChanged no longer runs for this instance.
        /// </summary>
        public void OnDialogClosed()
        {
            _unsubscriber.Dispose();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// This action carries only the camera-list choice. All five choices are sent later in
        /// ImportConfigReadyAction, when ImportConfig reaches Ready.
        /// </summary>
        private void DispatchImportButtonClickedAction()
        {
            _store.Dispatch(new ImportButtonClickedAction
            {
                DoesImportCameraList = DoesImportCameraList,
            });
        }

        /// <summary>
        /// Logical OR of the five choices. Example: all five unchecked gives false, which disables
        /// Import through the command's CanExecute.
        /// </summary>
        private void UpdateCanImportClick()
           => CanImportClick = DoesImportCameraList
                || DoesImportKeyAssignment
                || DoesImportJoystickKeyAssignment
                || DoesImportPTDirection
                || DoesImportApplicationConfig;

        /// <summary>
        /// Reads the ImportConfig entity once. Each assignment goes through the Can setter, so a
        /// section whose Exist flag is false also has its Does flag cleared.
        /// </summary>
        private void UpdateCanSelectImportTarget()
        {
            ImportConfig importConfig = _store.GetState().ApplicationState.ImportConfig.Entity;
            CanImportCameraList = importConfig.ExistCameraList;
            CanImportKeyAssignment = importConfig.ExistKeyAssignment;
            CanImportJoystickKeyAssignment = importConfig.ExistJoystickKeyAssignment;
            CanImportPTDirection = importConfig.ExistPTDirection;
            CanImportApplicationConfig = importConfig.ExistApplicationConfig;
        }

        /// <summary>
        /// isOK defaults to true, which is the path StateChanged takes when it closes with OK. The
        /// null-conditional call does nothing if nobody listens.
        /// </summary>
        private void CloseDialog(bool isOK = true)
        {
            RequestClose?.Invoke(new DialogResult(isOK ? ButtonResult.OK : ButtonResult.Cancel));
        }

        /// <summary>
        /// Runs for each ApplicationState emission that passes DistinctUntilChanged. Both checks
        /// need ImportConfig.IsChanged, so an emission caused by another part of the state does not
        /// close the dialog or dispatch again.
        /// </summary>
        private void StateChanged()
        {
            if (_store.GetState().ApplicationState.ImportConfig.IsChanged
                && _store.GetState().ApplicationState.ImportConfig.Entity.Status == ImportStatus.Done)
            {
                CloseDialog();
            }

            // A Ready status answers the earlier ImportButtonClickedAction. The current checkbox
            // values are sent, so changes made after clicking Import are included.
            if (_store.GetState().ApplicationState.ImportConfig.IsChanged
                && _store.GetState().ApplicationState.ImportConfig.Entity.Status == ImportStatus.Ready)
            {
                // インポートファイル確認後、割り当てを確認する
                _store.Dispatch(new ImportConfigReadyAction
                {
                    DoesImportCameraList = DoesImportCameraList,
                    DoesImportKeyAssignment = DoesImportKeyAssignment,
                    DoesImportJoystickKeyAssignment = DoesImportJoystickKeyAssignment,
                    DoesImportPTDirection = DoesImportPTDirection,
                    DoesImportApplicationConfig = DoesImportApplicationConfig,
                }) ;
            }
        }
    }
}
