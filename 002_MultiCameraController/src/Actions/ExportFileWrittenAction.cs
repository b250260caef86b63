using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// An export ended: whether the settings file was written.
/// </summary>
public class ExportFileWrittenAction : IAction
{
    public bool IsSuccess { get; set; }
}
