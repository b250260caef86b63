using Redux;
using static MultiCameraController.Models.States.Exposure;

namespace MultiCameraController.Actions;

/// <summary>
/// A shooting mode button of the exposure panel was clicked: set the controlled camera's shooting mode.
/// </summary>
public class ShootingModeChangedAction : IAction
{
    public ShootingMode Mode { get; set; }
}
