/*
 * None is the default at 0; Overview is 1, Crop1 is 2, Crop2 is 3.
 */
namespace MultiCameraController.Models.States
    {
        public enum OutputSourceCrop
        {
            None, Overview, Crop1, Crop2
        }
    }
