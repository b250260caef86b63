using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The focus panel: face-detection AE, eye detection, AF target and AF lock.
/// </summary>
public partial class CameraOperationFocus : UserControl
{
    public CameraOperationFocus()
    {
        InitializeComponent();
    }
}
