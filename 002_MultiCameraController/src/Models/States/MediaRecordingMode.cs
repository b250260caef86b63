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
            Continuous
        }
    }
