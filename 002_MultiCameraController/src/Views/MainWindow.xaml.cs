using System.Linq;
using System.Windows;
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

    private void CameraManagementClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("CameraManagementDialog", null, null);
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
