using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationExposure.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationExposure : UserControl
{
    public CameraOperationExposure()
    {
        // Creates the exposure sliders and shutter mode list from XAML.
        InitializeComponent();
    }
}
