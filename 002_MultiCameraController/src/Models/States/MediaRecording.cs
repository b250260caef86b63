using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's recording states, as it reports them.
/// </summary>
public class MediaRecording
{
    /// <summary>
    /// The recording states the camera can be put in.
    /// </summary>
    public List<RecState> RecStateList { get; set; } = new();

    public RecState CurrentRecState { get; set; }
}
