namespace MultiCameraController.Components;

/// <summary>
/// A focus or detection frame drawn on a camera's image, in display pixels.
/// </summary>
public class FocusFigure
{
    public FocusFigure(int left, int top, int width, int height)
    {
        Left = left;
        Top = top;
        Width = width;
        Height = height;
    }

    public int Left { get; }

    public int Top { get; }

    public int Width { get; }

    public int Height { get; }
}
