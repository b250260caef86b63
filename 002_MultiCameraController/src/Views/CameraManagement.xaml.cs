using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraManagement.xaml の相互作用ロジック
/// </summary>
public partial class CameraManagement : UserControl
{
    public CameraManagement()
    {
        // Creates the CameraLists grid; it is null before this call.
        InitializeComponent();
    }
}
