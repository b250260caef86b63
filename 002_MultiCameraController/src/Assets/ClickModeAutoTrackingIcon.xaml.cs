/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent to load its
 * XAML markup.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// ClickModeAutoTrackingIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class ClickModeAutoTrackingIcon : UserControl
    {
        public ClickModeAutoTrackingIcon()
        {
            InitializeComponent();
        }
    }
}
