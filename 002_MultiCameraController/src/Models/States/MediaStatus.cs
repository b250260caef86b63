/*
 * None is 0 and the default; Recordable is 1, Unrecordable is 2.
 */
namespace MultiCameraController.Models.States
    {
        public enum MediaStatus
        {
            None,
            Recordable,
            Unrecordable
        }
    }
