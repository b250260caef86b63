/*
 * Shows the Microsoft.Win32 open and save dialogs using the settings' filter, title and initial
 * file name. The path the user picked is written back into the same settings object.
 */
using Microsoft.Win32;

namespace MultiCameraController.Interactions;

/// <summary>
/// Shows the WPF file dialogs.
/// </summary>
public class CommonFileDialogService : ICommonFileDialogService
{
    public bool ShowDialog(OpenFileDialogSettings settings)
    {
        var dialog = new OpenFileDialog { Filter = settings.Filter, Title = settings.Title, FileName = settings.FileName };
        // ShowDialog returns a nullable bool, and only an explicit true counts as chosen.
        var result = dialog.ShowDialog() == true;
        // The settings take the dialog's file name whether or not the user confirmed, so read it
        // only when true is returned.
        settings.FileName = dialog.FileName;
        return result;
    }

    public bool ShowDialog(SaveFileDialogSettings settings)
    {
        var dialog = new SaveFileDialog { Filter = settings.Filter, Title = settings.Title, FileName = settings.FileName };
        var result = dialog.ShowDialog() == true;
        settings.FileName = dialog.FileName;
        return result;
    }
}
