/*
 * None is last at 2, so the default value is Servo.
 */
namespace MultiCameraController.Models.States
    {
        public enum LensZoomSwitch
        {
            Servo, Manual, None
        }
    }
