using System.Windows;
using Prism.Services.Dialogs;

namespace MultiCameraController.Views;

/// <summary>
/// The program's main window.
/// </summary>
public partial class MainWindow : Window
{
    private readonly IDialogService _dialogService;

    public MainWindow(IDialogService dialogService)
    {
        _dialogService = dialogService;
        InitializeComponent();
    }

    private void CameraManagementClick(object sender, RoutedEventArgs e)
    {
        _dialogService.ShowDialog("CameraManagementDialog", null, null);
    }
}
