using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The trace-config dialog: the click mode choice above the controlled camera's image.
/// </summary>
public partial class TraceConfigDialog : UserControl
{
    public TraceConfigDialog()
    {
        InitializeComponent();
    }
}
