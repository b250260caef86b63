/*
 * Output targets; None is 0, and the combined SDI and HDMI entries come last.
 */
namespace MultiCameraController.Models.States
    {
        public enum OutputDestination
        {
            None, SDI12G, SDI3G, HDMI, SDI3G_HDMI, SDI6G_HDMI
        }
    }
