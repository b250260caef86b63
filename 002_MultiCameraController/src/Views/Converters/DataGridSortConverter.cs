using System.ComponentModel;
using System.Windows.Controls;
using MultiCameraController.Models.States;

namespace MultiCameraController.Views.Converters;

/// <summary>
/// Turns a click on a grid's column header into the sort it asks for: ascending first, then
/// alternating.
/// </summary>
public static class DataGridSortConverter
{
    public static ListSortInfomation ToListSortInfomation(DataGridColumn column)
    {
        return new ListSortInfomation
        {
            SortPath = column.SortMemberPath,
            SortDirection = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending,
        };
    }
}
