/*
 * Seven focus frame kinds; Auto is 0 and so the default.
 */
namespace MultiCameraController.Models.States
    {
        // フォーカスフレームの表示
        public enum FocusFrameType
        {
            Auto, Large, Small, Spot, Zone, LargeZoneVertical, LargeZoneHorizontal
        }
    }
