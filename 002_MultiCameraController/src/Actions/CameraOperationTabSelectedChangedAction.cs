using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A tab of the operation area (Basic, Detail, Add-on) was selected.
/// </summary>
public class CameraOperationTabSelectedChangedAction : IAction
{
    public CameraOperationTab CameraOperationTab { get; set; }
}
