/*
 * Ok is 0, so a default value reads as Ok.
 */
namespace MultiCameraController.Models.States
    {
        public enum PresetThumbnailStatus
        {
            Ok, Ng, Unacquires
        }
    }
