using System.Windows.Controls;
using System.Windows.Input;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationAssignButton.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationAssignButton : UserControl
{
    public CameraOperationAssignButton()
    {
        // Creates the assign button and its popup from XAML.
        InitializeComponent();
    }

    /// <summary>
    /// The mouse wheel over the popup closes it.
    /// </summary>
    private void AssignFuncDisplayPopupPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        (DataContext as CameraOperationAssignButtonViewModel)?.OnAssignFuncDisplayPopupPreviewMouseWheel.Execute();
    }
}
