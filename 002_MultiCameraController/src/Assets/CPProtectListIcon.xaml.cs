/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content into it.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{
    /// <summary>
    /// CPProtectListIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class CPProtectListIcon : UserControl
    {
        public CPProtectListIcon()
        {
            InitializeComponent();
        }
    }
}
