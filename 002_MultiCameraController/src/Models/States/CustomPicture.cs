using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's custom picture presets, as it reports them.
/// </summary>
public class CustomPicture
{
    /// <summary>
    /// The presets with their names and protect flags.
    /// </summary>
    public List<CustomPictureRow> CustomPictureList { get; set; } = new();

    /// <summary>
    /// The number of the preset in use.
    /// </summary>
    public int CurrentCustomPictureValue { get; set; }
}
