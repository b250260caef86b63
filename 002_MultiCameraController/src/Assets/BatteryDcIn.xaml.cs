/*
 * Code-behind for a WPF user control; its constructor just loads the XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryDcIn.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryDcIn : UserControl
    {
        public BatteryDcIn()
        {
            InitializeComponent();
        }
    }
}
