using System.Collections.Generic;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The shown cameras' frames were fetched, and the controlled cameras' metadata (null where a
/// camera did not answer).
/// </summary>
public class VideoReceivedAction : IAction
{
    public List<Video> VideoList { get; set; } = new();
    public Dictionary<string, MetaData?> MetaDataTable { get; set; } = new();
}
