/*
 * Four filter states; On is 0, so a default value reads as On.
 */
namespace MultiCameraController.Models.States
    {
        // 赤外線カットフィルター 状態
        public enum InfraredState
        {
            On, Off, Auto, ElectronicShutter
        }
    }
