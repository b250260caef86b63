/*
 * Code-behind for a WPF user control; all content comes from XAML loaded in the constructor.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{
    /// <summary>
    /// CPProtectButtonIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class CPProtectButtonIcon : UserControl
    {
        public CPProtectButtonIcon()
        {
            InitializeComponent();
        }
    }
}
