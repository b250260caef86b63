namespace MultiCameraController.Models.States
    {
        public enum MediaRecordingMode
        {
            /// <summary>
            /// Numbers differ from MediaRecordingModeDisplay: Continuous is 6 here and 4 there.
            /// </summary>
            Normal,
            Interval,
            SlowFastMotion,
            Pre,
            SlowFastMotion_Audio,
            Frame,
            Continuous,
            /// <summary>
            /// No recording mode. Last, so the numbers of the others stay as they were.
            /// </summary>
            None
        }
    }
