/*
 * On is 0, so default(RecState) reads as On, not Off.
 */
namespace MultiCameraController.Models.States
    {
        public enum RecState
        {
            On, Off
        }
    }
