/*
 * Code-behind for a WPF user control; the constructor just calls InitializeComponent for XAML.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryHalf.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryHalf : UserControl
    {
        public BatteryHalf()
        {
            InitializeComponent();
        }
    }
}
