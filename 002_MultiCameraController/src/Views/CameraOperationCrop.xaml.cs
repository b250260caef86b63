using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationCrop.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationCrop : UserControl
{
    public CameraOperationCrop()
    {
        // Creates the output lists and crop slider declared in XAML.
        InitializeComponent();
    }
}
