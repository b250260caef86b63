using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// CameraOperationCustomPicture.xaml の相互作用ロジック
/// </summary>
public partial class CameraOperationCustomPicture : UserControl
{
    public CameraOperationCustomPicture()
    {
        // Creates the CustomPictureNameList box; it is null before this call.
        InitializeComponent();
    }
}
