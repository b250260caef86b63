/*
 * Code-behind that only loads the camera management dialog's XAML, with no handlers of its own.
 */
using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraManagementDialog.xaml の相互作用ロジック
/// </summary>
public partial class CameraManagementDialog : UserControl
{
    public CameraManagementDialog()
    {
        InitializeComponent();
    }
}
