using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// REC was pressed: the controlled cameras that can record start recording (recording panel).
/// </summary>
public class StartRecordAction : IAction
{
}
