using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of SelectControlCameraViewModel.
/// </summary>
public partial class SelectControlCamera : UserControl
{
    public SelectControlCamera()
    {
        InitializeComponent();
    }
}
