namespace MultiCameraController.Interactions;

/// <summary>
/// What the open file dialog shows, and the file the user chose.
/// </summary>
public class OpenFileDialogSettings
{
    public string Filter { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    public string FileName { get; set; } = string.Empty;
}
