/*
 * Code-behind for a WPF user control; construction only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AutoTrackFuncLockIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoTrackFuncLockIcon : UserControl
    {
        public AutoTrackFuncLockIcon()
        {
            InitializeComponent();
        }
    }
}
