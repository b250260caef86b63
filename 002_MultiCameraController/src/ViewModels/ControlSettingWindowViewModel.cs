/*
 * Backs the control setting dialog, a Prism dialog view model whose buttons import or export
 * settings files and close the window. Each button path first publishes a payload-free marker
 * event through the event aggregator, then works with the Redux store or the dialog service.
 * Import shows an open-file dialog and dispatches the chosen path. It opens the import dialog only
 * if the store then reports the import as loaded. Export opens the export dialog with only the
 * user-config sections preselected. Closing publishes a close event and dispatches a closed
 * action.
 */
using System;
using System.Reactive.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Interactions;
using MultiCameraController.Models.States;
using MultiCameraController.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Redux;

namespace MultiCameraController.ViewModels
{
    public class ControlSettingWindowViewModel : BindableBase, IDialogAware
    {
        private readonly IStore<State> _store;
        private readonly IDialogService _dialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonFileDialogService _commonFileDialogService;

        private DelegateCommand _onExportButtonClicked;
        private DelegateCommand _onImportButtonClicked;
        private DelegateCommand _onCloseButtonClicked;

        private int _tabPage;

        /// <summary>
        /// One instance is reused for every import; ShowOpenFileDialog reads FileName from this
        /// same object after ShowDialog returns true.
        /// </summary>
        private readonly OpenFileDialogSettings _openFileDialogSettings = new OpenFileDialogSettings
        {
            Filter = Resources.fileFileterJson,
            Title = Resources.import,
        };

        public ControlSettingWindowViewModel(IStore<State> store, IEventAggregator eventAggregator, IDialogService dialog, ICommonFileDialogService commonDialog)
        {
            _store = store;
            _eventAggregator = eventAggregator;
            _dialogService = dialog;
            _commonFileDialogService = commonDialog;
        }

        public event Action<IDialogResult> RequestClose;

        public string Title => Resources.operationDisplaySetting;

        public InteractionRequest DialogClosing => new();

        public DelegateCommand OnExportButtonClicked => _onExportButtonClicked ??= new DelegateCommand(OpenExportDialog);

        public DelegateCommand OnImportButtonClicked => _onImportButtonClicked ??= new DelegateCommand(ShowOpenFileDialog);

        public DelegateCommand OnCloseButtonClicked => _onCloseButtonClicked ??= new DelegateCommand(() => CloseDialog(true));

        public int TabPage
        {
            get => _tabPage;
            set
            {
                _tabPage = value;

                // Selecting any tab other than index 1 publishes the tab event. For example,
                // switching to tab 0 or 2 publishes, while switching to tab 1 does not.
                if (_tabPage != 1)
                {
                    _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowTabClickedEvent>>().Publish(null);
                }
            }
        }

        public bool CanCloseDialog() => true;

        /// <summary>
        /// Publishes the close event first, then dispatches the closed action to the store.
        /// </summary>
        public void OnDialogClosed()
        {
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowEvent>>().Publish(null);
            _store.Dispatch(new ControlSetingWindowClosedAction());
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        private void ShowOpenFileDialog()
        {
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowImportClickedEvent>>().Publish(null);

            // If the user cancels the file dialog, nothing is dispatched and no import dialog
            // opens.
            if (_commonFileDialogService.ShowDialog(_openFileDialogSettings))
            {
                // The status check below reads the store right after this dispatch, so it sees
                // whatever state was produced for this path.
                _store.Dispatch(new ImportFileSelectedAction
                {
                    SelectedFilePath = _openFileDialogSettings.FileName,
                });

                // A file that was read offers its sections in the import dialog.
                if (_store.GetState().ApplicationState.ImportConfig.Entity.Status == ImportStatus.Loaded)
                {
                    _dialogService.ShowDialog("ImportDialog", null, null);
                }
            }
        }

        private void OpenExportDialog()
        {
            _eventAggregator.GetEvent<PubSubEvent<ControlSettingWindowExportClickedEvent>>().Publish(null);

            // Preselects only the user-config sections. ExportDialogViewModel.OnDialogOpened maps
            // DoesExportUserConfig onto the key assignment, joystick key assignment and PT
            // direction flags.
            _dialogService.ShowDialog("ExportDialog", new DialogParameters
            {
                { "DoesExportCameraList", false },
                { "DoesExportUserConfig", true },
                { "DoesExportApplicationConfig", false },
            }, null);
        }

        /// <summary>
        /// The only command here passes true, so this dialog closes with ButtonResult.OK.
        /// </summary>
        private void CloseDialog(bool isOK = true)
        {
            RequestClose?.Invoke(
                new DialogResult(isOK ? ButtonResult.OK : ButtonResult.Cancel));
        }
    }
}
