/*
 * Code-behind for a WPF user control; all visuals come from XAML loaded by the constructor.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryNoInfo.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryNoInfo : UserControl
    {
        public BatteryNoInfo()
        {
            InitializeComponent();
        }
    }
}
