/*
 * Code-behind for a WPF user control; the constructor just loads its XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{
    /// <summary>
    /// CommonHelp.xaml の相互作用ロジック
    /// </summary>
    public partial class CommonHelp : UserControl
    {
        public CommonHelp()
        {
            InitializeComponent();
        }
    }
}
