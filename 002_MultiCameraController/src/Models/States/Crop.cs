namespace MultiCameraController.Models.States;

/// <summary>
/// One crop of the camera's image, in relative units: 0 to <see cref="RelativeRange"/> across the
/// image's width (X, Width) and height (Y). A crop keeps the image's aspect, so its relative
/// height equals its relative width.
/// </summary>
public class Crop
{
    /// <summary>
    /// The relative units that span the whole image.
    /// </summary>
    public const int RelativeRange = 10000;

    /// <summary>
    /// A fixed crop cannot be resized.
    /// </summary>
    public bool IsFixed { get; set; }

    public int CenterX { get; set; }

    public int CenterY { get; set; }

    public int Width { get; set; }

    public int WidthMax { get; set; }

    public int WidthMin { get; set; }

    /// <summary>
    /// A position in display pixels in relative units of a display of that size.
    /// </summary>
    public static double ToRelative(double position, int displaySize)
    {
        return position * RelativeRange / displaySize;
    }

    /// <summary>
    /// A rectangle in display pixels (left, top, width, height) as a crop in relative units: its
    /// centre, width and height.
    /// </summary>
    public static (int centerX, int centerY, int width, int height) ToRelativeRect(double left, double top, double width, double height, int displayWidth, int displayHeight)
    {
        return ((int)ToRelative(left + width / 2, displayWidth),
            (int)ToRelative(top + height / 2, displayHeight),
            (int)ToRelative(width, displayWidth),
            (int)ToRelative(height, displayHeight));
    }
}
