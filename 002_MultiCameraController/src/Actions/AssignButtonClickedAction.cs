using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Assign button 1 to 4 was pressed: the camera runs the function assigned to it (assign button
/// panel).
/// </summary>
public class AssignButtonClickedAction : IAction
{
    public int Number { get; set; }
}
