using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Export the chosen sections of the settings to a file.
/// </summary>
public class ExportButtonClickedAction : IAction
{
    public string FilePath { get; set; } = string.Empty;

    public bool DoesSaveCameraList { get; set; }

    public bool DoesSaveKeyAssignment { get; set; }

    public bool DoesSaveJoystickKeyAssignment { get; set; }

    public bool DoesSavePTDirection { get; set; }

    public bool DoesSaveApplicationConfig { get; set; }
}
