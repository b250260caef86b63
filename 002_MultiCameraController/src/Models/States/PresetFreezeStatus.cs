/*
 * On is 0 and so the default; UnSupport is last at 2.
 */
namespace MultiCameraController.Models.States
    {
        public enum PresetFreezeStatus
        {
            On, Off, UnSupport
        }
    }
