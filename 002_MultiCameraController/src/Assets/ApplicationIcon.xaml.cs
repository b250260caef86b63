/*
 * Code-behind for a WPF user control; the constructor only loads the control's XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// ApplicationIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class ApplicationIcon : UserControl
    {
        public ApplicationIcon()
        {
            InitializeComponent();
        }
    }
}
