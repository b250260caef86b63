using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationAddonCrop.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationAddonCrop : UserControl
{
    public CameraOperationAddonCrop()
    {
        // Creates the output lists and crop slider declared in XAML.
        InitializeComponent();
    }
}
