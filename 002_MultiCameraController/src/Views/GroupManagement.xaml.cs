using System.Windows.Controls;

namespace MultiCameraController.Views;

/// <summary>
/// The camera management dialog's group part.
/// </summary>
public partial class GroupManagement : UserControl
{
    public GroupManagement()
    {
        InitializeComponent();
    }
}
