using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The view of ImportDialogViewModel: the sections of the read file to import.
/// </summary>
public partial class ImportDialog : UserControl
{
    public ImportDialog()
    {
        InitializeComponent();
    }
}
