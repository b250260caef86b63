/*
 * Code-behind for a WPF user control; the constructor loads its XAML-defined content and nothing
 * else.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AutoTracking.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoTracking : UserControl
    {
        public AutoTracking()
        {
            InitializeComponent();
        }
    }
}
