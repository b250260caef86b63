namespace MultiCameraController.Models.States
    {
        public enum Gamma
        {
            /// <summary>
            /// None is last at 12, not 0, so default(Gamma) is SelnevelLog2.
            /// </summary>
            SelnevelLog2,
            SelnevelLog3,
            PQ,
            HLG,
            WideDR,
            Normal,
            Standard,
            Normal1,
            Normal2,
            Normal3,
            Normal4,
            Selnevel709,
            None
        }
    }
