/*
 * Code-behind for a WPF user control; its constructor does nothing beyond loading the XAML
 * content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryQuarter.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryQuarter : UserControl
    {
        public BatteryQuarter()
        {
            InitializeComponent();
        }
    }
}
