/*
 * Code-behind for the camera image list control; it only loads its XAML and has no handlers.
 */
using System.Windows.Controls;

namespace MultiCameraController.Views
{
    /// <summary>
    /// CameraImageList.xaml の相互作用ロジック
    /// </summary>
    public partial class CameraImageList : UserControl
    {
        public CameraImageList()
        {
            InitializeComponent();
        }
    }
}
