using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MultiCameraController.ViewModels;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationExposure.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationExposure : UserControl
{
    public CameraOperationExposure()
    {
        // Creates the exposure sliders and shutter mode list from XAML.
        InitializeComponent();
    }

    /// <summary>
    /// A mode picked in the open drop-down goes to the camera; a selection the view model sets
    /// from the camera's answer (drop-down closed) does not.
    /// </summary>
    private void ShutterSpeedModeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        if (comboBox.IsDropDownOpen)
        {
            Execute(((CameraOperationExposureViewModel)DataContext).OnShutterSpeedModeSelectionChanged, (ShutterSpeedMode?)comboBox.SelectedValue);
        }
    }

    private static void Execute(ICommand? command, object? parameter)
    {
        if (command?.CanExecute(parameter) == true)
        {
            command.Execute(parameter);
        }
    }
}
