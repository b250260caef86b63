/*
 * Seven modes; Auto is 0 and the default, SetB is last at 6.
 */
namespace MultiCameraController.Models.States
    {
        public enum WhiteBalanceMode
        {
            Auto, DayLight, Tungsten, Kelvin, Manual, SetA, SetB
        } // ホワイトバランス表示 状態
    }
