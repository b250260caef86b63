using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of InVideoIconDisplaySettingsViewModel.
/// </summary>
public partial class InVideoIconDisplaySettings : UserControl
{
    public InVideoIconDisplaySettings()
    {
        InitializeComponent();
    }
}
