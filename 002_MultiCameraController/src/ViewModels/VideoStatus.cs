/*
 * Video is 0, so default(VideoStatus) reads as Video, not Unset.
 */
namespace MultiCameraController.ViewModels
    {
        public enum VideoStatus
        {
            Video, Unset, Connecting, Unconnected, Standby, SwitchStandby
        }
    }
