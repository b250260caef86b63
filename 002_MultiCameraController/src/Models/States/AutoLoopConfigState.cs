using System.Collections.Generic;
using MultiCameraController.Models.Middlewares;

namespace MultiCameraController.Models.States;

/// <summary>
/// Per-camera auto-loop settings, keyed by MAC address.
/// </summary>
public class AutoLoopConfigState
{
    #region property

    /// <summary>
    /// key:MacAddress
    /// value:AutoLoopConfig
    /// </summary>
    public Dictionary<string, AutoLoopConfig> AutoLoopConfigTable { get; set; } = new();

    #endregion
}
