/*
 * Code-behind for a WPF user control; its constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryHigh.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryHigh : UserControl
    {
        public BatteryHigh()
        {
            InitializeComponent();
        }
    }
}
