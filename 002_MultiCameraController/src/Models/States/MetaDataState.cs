using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// What the controlled cameras report about their image (detected subjects, focus guide), keyed
/// by MAC address.
/// </summary>
public class MetaDataState
{
    public Dictionary<string, MetaDataInfo> MetaDataTable { get; set; } = new();
}
