namespace MultiCameraController.Dependency;

/// <summary>
/// Whether a function's control can be used.
/// </summary>
public enum CanUseStatus
{
    Enable,
    Disable
}
