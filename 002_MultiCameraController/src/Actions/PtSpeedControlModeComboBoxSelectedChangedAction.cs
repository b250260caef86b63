using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The pan/tilt speed mode of a registered camera was chosen.
/// </summary>
public class PtSpeedControlModeComboBoxSelectedChangedAction : IAction
{
    public PtSpeedControlMode PtSpeedMode { get; set; }
    public string MacAddress { get; set; } = string.Empty;
}
