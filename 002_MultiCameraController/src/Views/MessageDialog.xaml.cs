using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of MessageDialogViewModel.
/// </summary>
public partial class MessageDialog : UserControl
{
    public MessageDialog()
    {
        InitializeComponent();
    }
}
