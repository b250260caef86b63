/*
 * AutoDetection is 0 and the default; Type1 to Type3 follow as 1 to 3.
 */
namespace MultiCameraController.Models.States
    {
        public enum JoystickKeyAssignmentDeviceType
        {
            AutoDetection,
            Type1,
            Type2,
            Type3
        }
    }
