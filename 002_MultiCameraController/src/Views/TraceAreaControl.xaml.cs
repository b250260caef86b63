using MultiCameraController.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace MultiCameraController.Views
{
    /// <summary>
    /// Interaction logic for TraceAreaControl.xaml
    /// </summary>
    public partial class TraceAreaControl : UserControl
    {
        /// <summary>
        /// Builds the element tree declared in TraceAreaControl.xaml, so it must run before any
        /// child is touched.
        /// </summary>
        public TraceAreaControl()
        {
            InitializeComponent();
        }
    }
}
