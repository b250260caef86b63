/*
 * Code-behind that only loads the camera login view's XAML, with no handlers.
 */
using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraLogin.xaml の相互作用ロジック
/// </summary>
public partial class CameraLogin : UserControl
{
    public CameraLogin()
    {
        InitializeComponent();
    }
}
