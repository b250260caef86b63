/*
 * Code-behind for a WPF user control; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// CheckIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class CheckIcon : UserControl
    {
        public CheckIcon()
        {
            InitializeComponent();
        }
    }
}
