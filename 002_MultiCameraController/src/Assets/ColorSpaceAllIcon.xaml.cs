/*
 * Code-behind for a WPF user control; the constructor only loads the XAML content, adding no other
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace MultiCameraController.Assets
{
    /// <summary>
    /// ColorSpaceAllIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class ColorSpaceAllIcon : UserControl
    {
        public ColorSpaceAllIcon()
        {
            InitializeComponent();
        }
    }
}
