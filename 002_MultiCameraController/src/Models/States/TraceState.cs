/*
 * Five trace states; Idle is 0, and Playing is last at 4.
 */
namespace MultiCameraController.Models.States
    {
        public enum TraceState
        {
            Idle, Recording, Preparing, Prepared, Playing
        }
    }
