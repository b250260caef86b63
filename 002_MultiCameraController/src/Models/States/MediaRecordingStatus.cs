/*
 * Three states; Idle is 0 and the default, RecordingInterval is 2.
 */
namespace MultiCameraController.Models.States
    {
        public enum MediaRecordingStatus
        {
            Idle,
            Recording,
            RecordingInterval
        }
    }
