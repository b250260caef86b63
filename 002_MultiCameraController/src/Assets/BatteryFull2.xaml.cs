/*
 * Code-behind for a WPF user control; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// BatteryFull2.xaml の相互作用ロジック
    /// </summary>
    public partial class BatteryFull2 : UserControl
    {
        public BatteryFull2()
        {
            InitializeComponent();
        }
    }
}
