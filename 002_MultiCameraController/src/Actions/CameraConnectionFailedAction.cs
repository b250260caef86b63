using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A connect failed.
/// </summary>
public class CameraConnectionFailedAction : IAction
{
    public string Message { get; set; } = string.Empty;
}
