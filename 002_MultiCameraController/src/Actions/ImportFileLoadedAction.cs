using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A settings file was read for import: its content, or null when it could not be read.
/// </summary>
public class ImportFileLoadedAction : IAction
{
    public SettingFile? File { get; set; }
}
