using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of ControlSettingWindowViewModel: the control settings tabs, import and export.
/// </summary>
public partial class ControlSettingWindow : UserControl
{
    public ControlSettingWindow()
    {
        InitializeComponent();
    }
}
