/*
 * Code-behind that only loads the camera list's XAML, with no handlers.
 */
using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraList.xaml の相互作用ロジック
/// </summary>
public partial class CameraList : UserControl
{
    public CameraList()
    {
        InitializeComponent();
    }
}
