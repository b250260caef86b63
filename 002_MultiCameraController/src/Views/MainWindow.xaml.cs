using System.Windows;

namespace MultiCameraController.Views;

/// <summary>
/// The program's main window.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
