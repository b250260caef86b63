/*
 * Code-behind for a WPF user control; the constructor just loads the XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// ClickOffIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class ClickOffIcon : UserControl
    {
        public ClickOffIcon()
        {
            InitializeComponent();
        }
    }
}
