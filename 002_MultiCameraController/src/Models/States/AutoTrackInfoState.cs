/*
 * Maps camera names to AutoTrackInfo, using the same key as AutoTrackConfigState.
 */
using System.Collections.Generic;

namespace MultiCameraController.Models.States;

public class AutoTrackInfoState
{
    /// <summary>
    /// key:CameraName
    /// value:AutoTrackInfo
    /// </summary>
    public Dictionary<string, AutoTrackInfo> AutoTrackInfoTable { get; set; } = [];
}
