using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The trace panel: the ten trace slots of the controlled cameras, each a prepare button, and
/// the play button.
/// </summary>
public partial class CameraOperationTrace : UserControl
{
    public CameraOperationTrace()
    {
        InitializeComponent();
    }
}
