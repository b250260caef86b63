using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A crop is being resized on the image: its scale (WidthMax / Width) so far.
/// </summary>
public class CropSizeChangeOperationAction : IAction
{
    public double Scale { get; set; }
}
