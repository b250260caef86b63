/*
 * Four layouts; D1x1 is 0 and the default, L1S5 is 3.
 */
namespace MultiCameraController.Models.States
    {
        public enum ImageDisplayType
        {
            D1x1,
            D2x2,
            D3x3,
            L1S5
        }
    }
