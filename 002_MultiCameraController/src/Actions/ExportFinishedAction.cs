using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The export dialog saw the export's end and closed.
/// </summary>
public class ExportFinishedAction : IAction
{
}
