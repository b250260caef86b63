using System.Windows;
using System.Windows.Controls;

namespace MultiCameraController.Views;
/// <summary>
/// CameraOperationAutoTracking.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationAutoTracking : UserControl
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CameraOperationAutoTracking()
    {
        // Loads the XAML layout before the control is displayed.
        InitializeComponent();
    }
}
