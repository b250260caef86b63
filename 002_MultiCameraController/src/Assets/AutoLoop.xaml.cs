/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent on the XAML.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AutoLoop.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoLoop : UserControl
    {
        public AutoLoop()
        {
            InitializeComponent();
        }
    }
}
