/*
 * Maps camera names to their AutoTrackConfig; the collection expression [] creates an empty
 * dictionary.
 */
using System.Collections.Generic;

namespace MultiCameraController.Models.States;

public class AutoTrackConfigState
{
    #region property

    /// <summary>
    /// key:CameraName
    /// value:AutoTrackConfig
    /// </summary>
    public Dictionary<string, AutoTrackConfig> AutoTrackConfigTable { get; set; } = [];

    #endregion
}
