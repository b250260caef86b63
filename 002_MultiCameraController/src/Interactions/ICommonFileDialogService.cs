namespace MultiCameraController.Interactions;

/// <summary>
/// Shows the system's file dialogs; true when the user chose a file, whose path is then in the
/// settings' FileName.
/// </summary>
public interface ICommonFileDialogService
{
    bool ShowDialog(OpenFileDialogSettings settings);

    bool ShowDialog(SaveFileDialogSettings settings);
}
