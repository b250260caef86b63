/*
 * Code-behind that only loads the auto loop operation view's XAML, with no handlers of its own.
 */
using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationAutoLoop.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationAutoLoop : UserControl
{
    public CameraOperationAutoLoop()
    {
        InitializeComponent();
    }
}
