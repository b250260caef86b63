using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of FindCameraDialogViewModel.
/// </summary>
public partial class FindCameraDialog : UserControl
{
    public FindCameraDialog()
    {
        InitializeComponent();
    }
}
