/*
 * Sensitivity unit choice: Iso is 0 and the default, Gain is 1.
 */
namespace MultiCameraController.Models.States
    {
        // ISOモード / ゲインモード
        public enum IsoGainMode
        {
            Iso, Gain
        }
    }
