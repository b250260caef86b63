/*
 * Code-behind for a WPF user control; the constructor's only work is loading the content defined
 * in XAML.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AutoTrackingDisplayPositionIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoTrackingDisplayPositionIcon : UserControl
    {
        public AutoTrackingDisplayPositionIcon()
        {
            InitializeComponent();
        }
    }
}
