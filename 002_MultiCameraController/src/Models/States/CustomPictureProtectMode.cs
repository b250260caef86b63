/*
 * Protect setting: Off is 0 and the default, On is 1.
 */
namespace MultiCameraController.Models.States
    {
        // カスタムピクチャ プロテクト
        public enum CustomPictureProtectMode
        {
            Off, On
        }
    }
