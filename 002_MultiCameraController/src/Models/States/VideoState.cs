using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The latest frame of each camera that is shown.
/// </summary>
public class VideoState
{
    public DetectChanged<List<Video>> ImageList { get; set; } = new() { Entity = new List<Video>() };
}
