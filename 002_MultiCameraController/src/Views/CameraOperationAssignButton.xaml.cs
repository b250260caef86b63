using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationAssignButton.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationAssignButton : UserControl
{
    public CameraOperationAssignButton()
    {
        // Creates the assign button and its popup from XAML.
        InitializeComponent();
    }
}
