using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// STOP was pressed: the controlled cameras that can record stop recording (recording panel).
/// </summary>
public class StopRecordAction : IAction
{
}
