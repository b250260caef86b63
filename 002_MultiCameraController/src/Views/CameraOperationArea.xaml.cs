/*
 * Code-behind that only loads the camera operation area's XAML, with no handlers.
 */
using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationArea.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationArea : UserControl
{
    public CameraOperationArea()
    {
        InitializeComponent();
    }
}
