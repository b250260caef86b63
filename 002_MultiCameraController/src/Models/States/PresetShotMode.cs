/*
 * None is last at 2, so the default value is Time.
 */
namespace MultiCameraController.Models.States
    {
        public enum PresetShotMode
        {
            Time, Speed, None
        }
    }
