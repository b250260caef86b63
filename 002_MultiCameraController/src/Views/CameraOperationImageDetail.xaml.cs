using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The image detail panel of the controlled camera.
/// </summary>
public partial class CameraOperationImageDetail : UserControl
{
    public CameraOperationImageDetail()
    {
        InitializeComponent();
    }
}
