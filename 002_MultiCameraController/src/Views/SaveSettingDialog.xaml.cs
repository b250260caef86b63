using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of SaveSettingDialogViewModel, hosting the save settings list.
/// </summary>
public partial class SaveSettingDialog : UserControl
{
    public SaveSettingDialog()
    {
        InitializeComponent();
    }
}
