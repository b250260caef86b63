/*
 * Code-behind for a WPF user control whose constructor only loads the XAML-defined visual content.
 */
using System.Windows.Controls;

namespace MultiCameraController.Assets
{

    /// <summary>
    /// AssignButtonIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class AssignButtonIcon : UserControl
    {
        public AssignButtonIcon()
        {
            InitializeComponent();
        }
    }
}
