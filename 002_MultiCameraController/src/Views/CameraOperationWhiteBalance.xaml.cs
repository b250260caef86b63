using System.Windows.Controls;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Views;

/// <summary>
/// The white balance panel of the controlled camera.
/// </summary>
public partial class CameraOperationWhiteBalance : UserControl
{
    public CameraOperationWhiteBalance()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A mode other than the one shown was picked. The selection also moves when the view model
    /// rebuilds the list or shows the camera's mode; those are not sent back.
    /// </summary>
    private void ModeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var viewModel = (CameraOperationWhiteBalanceViewModel)DataContext;
        if (((ComboBox)sender).SelectedValue is WhiteBalanceMode mode && mode != viewModel.CurrentWhiteBalanceMode
            && viewModel.OnWhiteBalanceModeSelectionChanged.CanExecute(mode))
        {
            viewModel.OnWhiteBalanceModeSelectionChanged.Execute(mode);
        }
    }
}
