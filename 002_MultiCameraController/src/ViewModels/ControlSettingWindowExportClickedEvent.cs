/*
 * Empty marker type, published with a null payload when export is clicked.
 */
namespace MultiCameraController.ViewModels
{
    public class ControlSettingWindowExportClickedEvent
    {
    }
}
