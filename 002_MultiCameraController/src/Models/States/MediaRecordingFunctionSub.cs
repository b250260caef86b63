/*
 * Sub flag: Off is 0 and the default, On is 1.
 */
namespace MultiCameraController.Models.States
    {
        public enum MediaRecordingFunctionSub
        {
            Off, On
        }
    }
