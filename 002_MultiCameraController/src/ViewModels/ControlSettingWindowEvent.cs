/*
 * Empty marker type, published with a null payload when the control setting dialog closes.
 */
namespace MultiCameraController.ViewModels
{
    public class ControlSettingWindowEvent
    {
    }
}
