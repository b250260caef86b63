/*
 * Empty marker type, published with a null payload on a tab switch away from index 1.
 */
namespace MultiCameraController.ViewModels
{
    public class ControlSettingWindowTabClickedEvent
    {
    }
}
