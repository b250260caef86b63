/*
 * Code-behind for a WPF user control; its constructor just loads the content described by its
 * XAML.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// ClickModeSilhouetteIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class ClickModeSilhouetteIcon : UserControl
    {
        public ClickModeSilhouetteIcon()
        {
            InitializeComponent();
        }
    }
}
