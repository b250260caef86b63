/*
 * Interlace is 0 and the default; Progressive is 1.
 */
namespace MultiCameraController.Models.States
    {
        public enum ScanningMethod
        {
            Interlace,
            Progressive
        }
    }
