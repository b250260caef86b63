using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The sections of the loaded settings file the user chose to import.
/// </summary>
public class ImportConfigReadyAction : IAction
{
    public bool DoesImportCameraList { get; set; }

    public bool DoesImportKeyAssignment { get; set; }

    public bool DoesImportJoystickKeyAssignment { get; set; }

    public bool DoesImportPTDirection { get; set; }

    public bool DoesImportApplicationConfig { get; set; }
}
