/*
 * On is 0, so default(FocusDetectEyeState) means On, not Off.
 */
namespace MultiCameraController.Models.States
    {
        // 瞳検出/AFターゲット 状態
        public enum FocusDetectEyeState
        {
            On, Off
        }
    }
