/*
 * None is 0 and the default; PtSpeedAuto2 is 1, PtSpeedManual is 2.
 */
namespace MultiCameraController.Models.States
    {
        // PT-SPEED制御 制御状態
        public enum PtSpeedControlMode
        {
            None, PtSpeedAuto2, PtSpeedManual
        }
    }
