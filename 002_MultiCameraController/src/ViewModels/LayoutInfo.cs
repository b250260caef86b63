namespace MultiCameraController.ViewModels;

/// <summary>
/// Where one tile of the image wall sits on its 6x6 cell grid.
/// </summary>
public class LayoutInfo
{
    public int Row { get; set; }

    public int Column { get; set; }

    public int RowSpan { get; set; }

    public int ColumnSpan { get; set; }
}
