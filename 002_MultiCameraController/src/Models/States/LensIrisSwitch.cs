/*
 * None is last at 2, so the default value is Auto.
 */
namespace MultiCameraController.Models.States
    {
        public enum LensIrisSwitch
        {
            Auto, Manual, None
        }
    }
