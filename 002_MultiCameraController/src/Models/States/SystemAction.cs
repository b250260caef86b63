/*
 * None is 0 and the default; Save is 1.
 */
namespace MultiCameraController.Models.States
    {
        public enum SystemAction
        {
            None,
            Save
        }
    }
