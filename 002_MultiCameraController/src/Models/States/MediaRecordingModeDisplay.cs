/*
 * Hidden is 0; the explicit Normal = 1 numbers the rest 2 to 7, with Ext last.
 */
namespace MultiCameraController.Models.States
    {
        public enum MediaRecordingModeDisplay
        {
            Hidden,
            Normal = 1,
            SlowFast,
            Pre,
            Continuous,
            Frame,
            Interval,
            Ext
        }
}
