using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// What a camera reports about its image. Rectangles are in the camera's metadata coordinates,
/// <see cref="Width"/> by <see cref="Height"/> whatever the image's size.
/// </summary>
public class MetaData
{
    /// <summary>
    /// The width of the metadata coordinates.
    /// </summary>
    public const int Width = 3840;

    /// <summary>
    /// The height of the metadata coordinates.
    /// </summary>
    public const int Height = 2160;

    /// <summary>
    /// How far a focus guide is from focus.
    /// </summary>
    public enum DirectionLevel
    {
        Unknown,
        OutFocus,
        Focus,
    }

    /// <summary>
    /// Which way a focus guide tells to turn the focus.
    /// </summary>
    public enum GuideDirection
    {
        Near,
        Far,
    }

    /// <summary>
    /// A rectangle: its top-left corner and size.
    /// </summary>
    public class RectanglCoordinate
    {
        public RectanglCoordinate(int xPosition, int yPosition, int width, int height)
        {
            XPosition = xPosition;
            YPosition = yPosition;
            Width = width;
            Height = height;
        }

        public int XPosition { get; set; }

        public int YPosition { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    /// <summary>
    /// A detected subject (a face, or an eye of one); the main target is the one focus follows.
    /// </summary>
    public class DetectObject
    {
        public RectanglCoordinate RectanglCoordinate { get; set; } = new(0, 0, 0, 0);

        public bool IsMainTarget { get; set; }

        public bool IsEye { get; set; }
    }

    /// <summary>
    /// A focus guide: its frame, whether it is shown, and how far and which way focus is off.
    /// </summary>
    public class FocusGuideObject
    {
        public bool Status { get; set; }

        public RectanglCoordinate RectanglCoordinate { get; set; } = new(0, 0, 0, 0);

        /// <summary>
        /// How far focus is off, in degrees the guide's marks open.
        /// </summary>
        public int Angle { get; set; }

        public GuideDirection Dir { get; set; }

        public DirectionLevel Level { get; set; }
    }

    public List<DetectObject>? DetectObjects { get; set; }

    public List<FocusGuideObject>? FGuideObjects { get; set; }
}
