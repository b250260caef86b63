/*
 * Backs the camera management dialog, which offers export of the camera list, import from a JSON
 * file and close. Import shows a file picker, dispatches the chosen path to the store, and opens
 * the import dialog when the store reports the file as loaded. Closing publishes a
 * CameraManagementDialogEvent through the event aggregator and dispatches
 * CameraManagementDialogClosedAction.
 */
using MultiCameraController.Actions;
using MultiCameraController.Interactions;
using MultiCameraController.Views.Converters;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;
using System;

namespace MultiCameraController.ViewModels
{
    /// <summary>
    /// Empty payload type that only identifies the PubSubEvent published when this dialog closes.
    /// </summary>
    public class CameraManagementDialogEvent
    {
    }

    public class CameraManagementDialogViewModel : BindableBase, IDialogAware
    {
        private readonly IStore<Models.States.State> _store;
        private readonly IDialogService _dialogService;
        private readonly ICommonFileDialogService _commonFileDialogService;
        private IEventAggregator _eventAggregator;
        private DelegateCommand? _onExportButtonClicked;
        private DelegateCommand? _onImportButtonClicked;
        private DelegateCommand? _onCloseButtonClicked;
        /// <summary>
        /// One settings instance is reused for every open. ShowOpenFileDialog reads the chosen
        /// FileName back from it after the picker returns true.
        /// </summary>
        private readonly OpenFileDialogSettings _openFileDialogSettings = new()
        {
            Filter = Properties.Resources.fileFileterJson,
            Title = Properties.Resources.openFile
        };

        public CameraManagementDialogViewModel(IStore<Models.States.State> store, IEventAggregator eventAggregator, IDialogService dialog, ICommonFileDialogService commonDialog)
        {
            _eventAggregator = eventAggregator;
            _store = store;
            _dialogService = dialog;
            _commonFileDialogService = commonDialog;
        }

        public event Action<IDialogResult>? RequestClose;

        public string Title => Properties.Resources.cameraManagement;

         /// <summary>
         /// Each read returns a new InteractionRequest, so a binding gets a fresh instance every
         /// time the property is read.
         /// </summary>
         public InteractionRequest DialogClosing
        {
            get
            {
                return new InteractionRequest();
            }
        }

        public DelegateCommand OnExportButtonClicked =>
            _onExportButtonClicked ?? (_onExportButtonClicked = new DelegateCommand(OpenExportDialog));

        public DelegateCommand OnImportButtonClicked =>
            _onImportButtonClicked ?? (_onImportButtonClicked = new DelegateCommand(ShowOpenFileDialog));

        public DelegateCommand OnCloseButtonClicked =>
            _onCloseButtonClicked ?? (_onCloseButtonClicked = new DelegateCommand(() => CloseDialog()));

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // The payload is null; subscribers get only the signal that the dialog closed.
            _eventAggregator.GetEvent<PubSubEvent<CameraManagementDialogEvent>>().Publish(null);
            _store.Dispatch(new CameraManagementDialogClosedAction());
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        private void ShowOpenFileDialog()
        {
            // Dispatching happens only when the picker returns true; cancelling the picker changes
            // nothing.
            if (_commonFileDialogService.ShowDialog(_openFileDialogSettings))
            {
                _store.Dispatch(new ImportFileSelectedAction()
                {
                    SelectedFilePath = _openFileDialogSettings.FileName,
                });

                // A file that was read offers its sections in the import dialog.
                if (_store.GetState().ApplicationState.ImportConfig.Entity!.Status == Models.States.ImportStatus.Loaded)
                {
                    _dialogService.ShowDialog("ImportDialog", null, null);
                }
            }
        }

        private void OpenExportDialog()
        {
            // The export dialog opens with only the camera list selected for export.
            _dialogService.ShowDialog("ExportDialog", new DialogParameters 
                                                    {
                                                        { "DoesExportCameraList", true },
                                                        { "DoesExportUserConfig", false },
                                                        { "DoesExportApplicationConfig", false },
                                                    });
        }

        private void CloseDialog(bool isOK = true)
        {
            RequestClose?.Invoke(new DialogResult(isOK ? ButtonResult.OK : ButtonResult.Cancel));
        }
    }
}
