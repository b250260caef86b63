using System.Collections.Generic;
using MultiCameraController.Models.Middlewares;

namespace MultiCameraController.Models.States;

/// <summary>
/// Per-camera auto-loop status, keyed by MAC address like the config table.
/// </summary>
public class AutoLoopInfoState
{
    #region property

    /// <summary>
    /// key:MacAddress
    /// value:AutoLoopInfo
    /// </summary>
    public Dictionary<string, AutoLoopInfo> AutoLoopInfoTable { get; set; } = new();

    #endregion
}
