/*
 * Hidden is 0 and the default; RecOn is last at 3.
 */
namespace MultiCameraController.Models.States
    {
        public enum MediaRecordingStatusDisplay
        {
            Hidden,
            Rec,
            Continuous,
            RecOn
        }
    }
