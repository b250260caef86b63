/*
 * None is 0 and the default; Idle is 1, Busy is 2.
 */
namespace MultiCameraController.Models.States
    {
        public enum SystemStatus
        {
            None,
            Idle,
            Busy
        }
    }
