/*
 * Signals that the save-settings dialog has closed.
 */
namespace MultiCameraController.ViewModels
{
    public class SaveSettingDialogEvent
    {
    }
}
