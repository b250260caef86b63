/*
 * Six menu commands, Up to Cancel, with values 0 to 5.
 */
namespace MultiCameraController.Models.States
    {
        public enum OSDCommand
        {
            Up, Down, Left, Right, Enter, Cancel
        }
    }
