/*
 * Crop drag kind with fixed values; None (0) is the default.
 */
namespace MultiCameraController.Models.States
{
    public enum CropDragMode
    {
        None = 0,
        CropMove = 1,
        CropSizeChange = 2
    }
}
