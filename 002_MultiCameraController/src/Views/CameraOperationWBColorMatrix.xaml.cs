using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The colour matrix panel of the controlled camera.
/// </summary>
public partial class CameraOperationWBColorMatrix : UserControl
{
    public CameraOperationWBColorMatrix()
    {
        InitializeComponent();
    }
}
