/*
 * Nine power states; BatteryFull is 0, so it is the default.
 */
namespace MultiCameraController.Models.States
    {
        public enum PowerStatus
        {
            BatteryFull, BatteryFull2, BatteryHigh, BatteryHalf, BatteryQuarter, BatteryWarning, BatteryNoInfo, PowerDc, PowerChecking
        }
    }
