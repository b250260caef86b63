/*
 * Crop1 is 1 here but 2 in OutputSourceCrop, so convert between them by name.
 */
namespace MultiCameraController.Models.States
    {
        public enum TargetCrop
        {
            None, Crop1, Crop2
        }
    }
