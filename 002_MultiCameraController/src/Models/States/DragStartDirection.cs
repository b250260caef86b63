/*
 * Nine drag start edges or corners; None is first and so the default.
 */
namespace MultiCameraController.Models.States
    {
        public enum DragStartDirection
        {
            None, Left, Right, Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight
        }
    }
