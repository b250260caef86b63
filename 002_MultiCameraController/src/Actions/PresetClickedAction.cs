using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Recall a preset on the controlled cameras.
/// </summary>
public class PresetClickedAction : IAction
{
    public int Number { get; set; }

    /// <summary>
    /// The presets of each camera to recall on, by MAC address.
    /// </summary>
    public Dictionary<string, List<Preset>> PresetInfo { get; set; } = new();

    /// <summary>
    /// How each camera recalls it, by MAC address.
    /// </summary>
    public IDictionary<string, PresetShotExecute> ShotExecuteList { get; set; } = new Dictionary<string, PresetShotExecute>();

    public PtSpeedControlMode PresetSpeedMode { get; set; }
}
