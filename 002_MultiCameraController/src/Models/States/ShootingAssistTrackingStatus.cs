/*
 * None is last at 4, so the default is DetectSubject.
 */
namespace MultiCameraController.Models.States
    {
        public enum ShootingAssistTrackingStatus
        {
            DetectSubject, Running, Stopped, Error, None
        }
    }
