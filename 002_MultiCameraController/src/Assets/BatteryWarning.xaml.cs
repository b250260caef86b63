/*
 * Code-behind for a WPF user control; the constructor only loads the markup defined in XAML.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryWarning.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryWarning : UserControl
    {
        public BatteryWarning()
        {
            InitializeComponent();
        }
    }
}
