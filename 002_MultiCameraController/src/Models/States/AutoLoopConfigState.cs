using System.Collections.Generic;
using MultiCameraController.Models.Middlewares;

namespace MultiCameraController.Models.States;

/// <summary>
/// Per-camera auto-loop settings, keyed by camera name, so renaming a camera orphans its entry.
/// </summary>
public class AutoLoopConfigState
{
    #region property

    /// <summary>
    /// key:CameraName
    /// value:AutoLoopConfig
    /// </summary>
    public Dictionary<string, AutoLoopConfig> AutoLoopConfigTable { get; set; } = new();

    #endregion
}
