/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-defined visual content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryProcessing.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryProcessing : UserControl
    {
        public BatteryProcessing()
        {
            InitializeComponent();
        }
    }
}
