/*
 * Idle is 0 and the default; Recording is 1.
 */
namespace MultiCameraController.Models.States
    {
        public enum MediaRecordingContinuousStatus
        {
            Idle,
            Recording
        }
    }
