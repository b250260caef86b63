/*
 * None is last at 2, so the default is AF, not None.
 */
namespace MultiCameraController.Models.States
    {
        public enum LensFocusSwitch
        {
            AF, MF, None
        }
    }
