using System.Windows.Controls;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationCustomPicture.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationCustomPicture : UserControl
{
    public CameraOperationCustomPicture()
    {
        // Creates the CustomPictureNameList box; it is null before this call.
        InitializeComponent();
    }

    /// <summary>
    /// A preset picked in the box goes to the camera; the box following the camera's report (the
    /// preset in use already) sends nothing.
    /// </summary>
    private void CustomPictureNameListSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (DataContext is CameraOperationCustomPictureViewModel viewModel && CustomPictureNameList.SelectedValue is int number
            && number != viewModel.CurrentCustomPictureValue)
        {
            viewModel.OnCustomPictureSelectionChanged.Execute(number);
        }
    }
}
