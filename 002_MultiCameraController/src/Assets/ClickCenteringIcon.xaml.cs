/*
 * Code-behind for a WPF user control; its constructor does nothing but load the XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// ClickCenteringIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class ClickCenteringIcon : UserControl
    {
        public ClickCenteringIcon()
        {
            InitializeComponent();
        }
    }
}
