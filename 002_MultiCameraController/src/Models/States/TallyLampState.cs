/*
 * Off is 0; PreviewProgram is 3, which equals Preview (1) OR Program (2).
 */
namespace MultiCameraController.Models.States
    {
        public enum TallyLampState
        {
            Off, Preview, Program, PreviewProgram
        }
    }
