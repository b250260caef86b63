using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A settings file was chosen for import.
/// </summary>
public class ImportFileSelectedAction : IAction
{
    public string SelectedFilePath { get; set; } = string.Empty;
}
