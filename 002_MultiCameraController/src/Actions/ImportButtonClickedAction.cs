using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The import dialog's Import button was clicked.
/// </summary>
public class ImportButtonClickedAction : IAction
{
    public bool DoesImportCameraList { get; set; }
}
