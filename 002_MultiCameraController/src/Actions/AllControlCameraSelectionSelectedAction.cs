using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Control every slotted camera of the selected group that is connectable and enabled.
/// </summary>
public class AllControlCameraSelectionSelectedAction : IAction
{
}
