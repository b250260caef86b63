/*
 * Import states numbered 0 to 3; Initial is first and the default, Done is last.
 */
namespace MultiCameraController.Models.States
    {
        public enum ImportStatus
        {
            Initial,
            Loaded,
            Ready,
            Done
        }
    }
