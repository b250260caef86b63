/*
 * Seven tracking states; Off is 0 and the default, and Standby is last at 6.
 */
namespace MultiCameraController.ViewModels
    {
        public enum TrackStatus
        {
            Off,
            Initializing,
            Exploring,
            Tracking,
            Lost,
            FixedAngle,
            Standby
        }
    }
