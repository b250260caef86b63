/*
 * Code-behind for a WPF user control; the constructor only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AutoTrackingDisplaySizeIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoTrackingDisplaySizeIcon : UserControl
    {
        public AutoTrackingDisplaySizeIcon()
        {
            InitializeComponent();
        }
    }
}
