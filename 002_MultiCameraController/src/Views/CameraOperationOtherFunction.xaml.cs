using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The other functions panel: the wiper.
/// </summary>
public partial class CameraOperationOtherFunction : UserControl
{
    public CameraOperationOtherFunction()
    {
        InitializeComponent();
    }
}
