using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// What the exposure panels read of a camera besides its Exposure settings.
/// </summary>
public partial class CameraInformation
{
    /// <summary>
    /// The enhanced ND scale in percent: 3200 while enhanced ND is on, 0 while it is off.
    /// </summary>
    public DetectChanged<int> EnhancedNdFilterValue { get; set; } = new();

    public DetectChanged<LensIrisSwitch> LensIrisSwitchStatus { get; set; } = new();

    /// <summary>
    /// The base ISO choices in the camera's own text ("auto", "iso800_12db", ...).
    /// </summary>
    public DetectChanged<List<string>> BaseIsoList { get; set; } = new() { Entity = new List<string>() };

    public DetectChanged<string> BaseIsoValue { get; set; } = new() { Entity = string.Empty };
}
