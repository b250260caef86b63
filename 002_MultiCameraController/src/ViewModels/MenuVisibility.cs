/*
 * Same names and order as WPF Visibility: Visible 0, Hidden 1, Collapsed 2.
 */
namespace MultiCameraController.ViewModels
    {
        public enum MenuVisibility
        {
            Visible, Hidden, Collapsed
        }
    }
