/*
 * Empty marker type, published with a null payload when import is clicked.
 */
namespace MultiCameraController.ViewModels
{
    public class ControlSettingWindowImportClickedEvent
    {
    }
}
