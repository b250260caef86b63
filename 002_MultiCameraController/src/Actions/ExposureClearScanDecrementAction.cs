using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The clear scan − button was clicked: one step down within the camera's clear scan range.
/// </summary>
public class ExposureClearScanDecrementAction : IAction
{
}
