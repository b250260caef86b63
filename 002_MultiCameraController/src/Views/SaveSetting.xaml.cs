using System.Windows.Controls;
using MultiCameraController.ViewModels;
using MultiCameraController.Views.Converters;

namespace MultiCameraController.Views;

/// <summary>
/// The view of SaveSettingViewModel: the cameras to save the settings of.
/// </summary>
public partial class SaveSetting : UserControl
{
    public SaveSetting()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A click on a column header sorts through the view model.
    /// </summary>
    private void CameraListSorting(object sender, DataGridSortingEventArgs e)
    {
        e.Handled = true;
        var sort = DataGridSortConverter.ToListSortInfomation(e.Column);
        e.Column.SortDirection = sort.SortDirection;
        ((SaveSettingViewModel)DataContext).OnSortingChanged.Execute(sort);
    }
}
