using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// What each registered camera reported, keyed by its MAC address.
/// </summary>
public class InformationState
{
    public Dictionary<string, CameraInformation> CameraInformationTable { get; set; } = new();
}
