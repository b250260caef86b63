using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MultiCameraController.Actions;
using MultiCameraController.Models.Middlewares;
using MultiCameraController.Models.States;
using Prism.Services.Dialogs;
using Redux;

namespace MultiCameraController.Views;

/// <summary>
/// The program's main window.
/// </summary>
public partial class MainWindow : Window
{
    private readonly IDialogService _dialogService;
    private readonly IStore<State> _store;

    public MainWindow(IDialogService dialogService, IStore<State> store)
    {
        _dialogService = dialogService;
        _store = store;
        InitializeComponent();
    }

    /// <summary>
    /// The joystick polling starts once the window has loaded.
    /// </summary>
    private void MainWindowLoaded(object sender, RoutedEventArgs e)
    {
        _store.Dispatch(new MainWindowLoadedAction());
    }

    private void CameraManagementClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("CameraManagementDialog", null, null);
    }

    /// <summary>
    /// The selected operation tab goes to the store; the tabs' IsSelected follow the store back
    /// through the operation area's view model. Selection changes of lists inside the tabs bubble
    /// up here too and are skipped.
    /// </summary>
    private void OperationTabsSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.OriginalSource == OperationTabs)
        {
            _store.Dispatch(new CameraOperationTabSelectedChangedAction { CameraOperationTab = (CameraOperationTab)OperationTabs.SelectedIndex });
        }
    }

    private void ControlSettingClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("ControlSettingWindow", null, null);
    }

    private void SaveSettingClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("SaveSettingDialog", null, null);
    }

    /// <summary>
    /// The dialog shows a controlled camera, so it opens only while one is controlled.
    /// </summary>
    private void TraceConfigClick(object sender, RoutedEventArgs e)
    {
        if (CameraMiddleware.ControlledCameras(_store.GetState()).Any())
        {
            _dialogService.ShowDialog("TraceConfigDialog", null, null);
        }
    }
}
