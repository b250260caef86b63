using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The recording panel: REC, STOP and the recording command.
/// </summary>
public partial class CameraOperationMediaRecording : UserControl
{
    public CameraOperationMediaRecording()
    {
        InitializeComponent();
    }
}
