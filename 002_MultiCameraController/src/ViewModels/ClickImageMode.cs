/*
 * Ten click modes; ClickCentering is 0, so it is the default.
 */
namespace MultiCameraController.ViewModels
    {
        public enum ClickImageMode
        {
            ClickCentering, Crop, Focus, FocusGuide, OffFocusGuide, OffTouchFocus, OffCrop, Off, SelectTracktarget, Silhouette,
        }
    }
