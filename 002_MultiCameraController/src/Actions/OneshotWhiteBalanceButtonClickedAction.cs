using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// One-shot white balance was asked for, for the mode the panel shows.
/// </summary>
public class OneshotWhiteBalanceButtonClickedAction : IAction
{
    public WhiteBalanceMode Mode { get; set; }
}
