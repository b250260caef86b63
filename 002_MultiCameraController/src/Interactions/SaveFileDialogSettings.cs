namespace MultiCameraController.Interactions;

/// <summary>
/// What the save file dialog shows, and the file the user chose.
/// </summary>
public class SaveFileDialogSettings
{
    public string Filter { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    public string FileName { get; set; } = string.Empty;
}
