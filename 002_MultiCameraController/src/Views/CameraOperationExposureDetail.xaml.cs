using System.Windows.Controls;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Views;

/// <summary>
/// The exposure detail panel: base ISO, infrared and enhanced ND.
/// </summary>
public partial class CameraOperationExposureDetail : UserControl
{
    public CameraOperationExposureDetail()
    {
        InitializeComponent();
    }

    /// <summary>
    /// An entry picked in the open drop-down goes to the camera; a selection the view model sets
    /// from the camera's answer (drop-down closed) does not.
    /// </summary>
    private void BaseIsoSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        var command = ((CameraOperationExposureDetailViewModel)DataContext).OnBaseIsoChanged;
        var value = (string?)comboBox.SelectedValue;
        if (comboBox.IsDropDownOpen && command?.CanExecute(value) == true)
        {
            command.Execute(value);
        }
    }
}
