using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The presets a camera holds.
/// </summary>
public class PresetList
{
    public List<Preset> Preset { get; set; } = new();
}
