using System.Windows;
using MultiCameraController.Actions;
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

    private void ControlSettingClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("ControlSettingWindow", null, null);
    }

    private void SaveSettingClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("SaveSettingDialog", null, null);
    }
}
