/*
 * On is 0 here, so a default value reads as On.
 */
namespace MultiCameraController.Models.States
    {
        // 顔AE 状態
        public enum FocusDetectFaceaeState
        {
            On, Off
        }
    }
