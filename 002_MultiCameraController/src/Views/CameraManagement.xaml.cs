using System.Windows.Controls;
using MultiCameraController.ViewModels;
using MultiCameraController.Views.Converters;

namespace MultiCameraController.Views;

/// <summary>
/// CameraManagement.xaml の相互作用ロジック
/// </summary>
public partial class CameraManagement : UserControl
{
    public CameraManagement()
    {
        // Creates the CameraLists grid; it is null before this call.
        InitializeComponent();
    }

    /// <summary>
    /// A click on a column header sorts through the view model, which keeps the sort in the store.
    /// </summary>
    private void CameraListsSorting(object sender, DataGridSortingEventArgs e)
    {
        e.Handled = true;
        var sort = DataGridSortConverter.ToListSortInfomation(e.Column);
        e.Column.SortDirection = sort.SortDirection;
        ((CameraManagementViewModel)DataContext).OnSortingChanged.Execute(sort);
    }
}
