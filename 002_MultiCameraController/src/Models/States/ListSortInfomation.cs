using System.ComponentModel;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera management list's sort: a property name of its rows and a direction; no path means
/// unsorted.
/// </summary>
public class ListSortInfomation
{
    public string SortPath { get; set; } = string.Empty;

    public ListSortDirection SortDirection { get; set; }
}
