namespace MultiCameraController.Models.States;

/// <summary>
/// A settings file being imported: how far the import went and which sections the file holds.
/// </summary>
public class ImportConfig
{
    public ImportStatus Status { get; set; }

    public bool ExistCameraList { get; set; }

    public bool ExistKeyAssignment { get; set; }

    public bool ExistJoystickKeyAssignment { get; set; }

    public bool ExistPTDirection { get; set; }

    public bool ExistApplicationConfig { get; set; }

    /// <summary>
    /// The file's content, applied section by section once the user chose the sections.
    /// </summary>
    public SettingFile File { get; set; } = new();
}
