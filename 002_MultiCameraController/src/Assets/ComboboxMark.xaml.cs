/*
 * Code-behind for a WPF user control; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{
    /// <summary>
    /// ComboboxMark.xaml の相互作用ロジック
    /// </summary>
    public partial class ComboboxMark : UserControl
    {
        public ComboboxMark()
        {
            InitializeComponent();
        }
    }
}
