using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The camera management list was sorted.
/// </summary>
public class CameraManagementListSortChangedAction : IAction
{
    public ListSortInfomation ListSortInfomation { get; set; } = new();
}
