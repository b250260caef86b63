/*
 * Nine fetch and connection states with no explicit values. Blank is 0 and the default, and
 * Connecting is last at 8.
 */
namespace MultiCameraController.Models.States
    {
        public enum FetchState
        {
            Blank,

            Fetching,

            Fetched,

            Unconnected,

            Restored,

            // スタンバイ
            Standby,

            // スタンバイ切り替え
            SwitchStandby,

            // アイドル切り替え
            SwitchIdle,

            Connecting
        }
    }
