using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// The loops the camera reports as runnable or not.
/// </summary>
public class AutoLoopRunnable
{
    public List<AutoLoopRunnableLoop> RunnableList { get; set; } = new();
}
