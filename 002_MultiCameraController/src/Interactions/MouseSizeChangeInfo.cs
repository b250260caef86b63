using MultiCameraController.Models.States;

namespace MultiCameraController.Interactions;

/// <summary>
/// A crop frame is being resized on the image by a corner, kept on its centre.
/// </summary>
public class MouseSizeChangeInfo
{
    public TargetCrop CurrentTargetCrop { get; set; }

    /// <summary>
    /// The corner's position across the image area, in pixels.
    /// </summary>
    public double PositionX { get; set; }
}
