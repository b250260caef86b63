/*
 * Message that reports whether a camera save is in progress.
 */
namespace MultiCameraController.ViewModels
{
    public class SaveSettingEvent
    {
        public bool IsWaiting
        {
            get; set;
        } = false;
    }
}
