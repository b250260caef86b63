/*
 * Code-behind for a WPF user control; its constructor just loads the XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AutoIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoIcon : UserControl
    {
        public AutoIcon()
        {
            InitializeComponent();
        }
    }
}
