using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of ExportDialogViewModel: the sections to export.
/// </summary>
public partial class ExportDialog : UserControl
{
    public ExportDialog()
    {
        InitializeComponent();
    }
}
