using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Show the previous preset page.
/// </summary>
public class PresetPagePreviousButtonClickedAction : IAction
{
}
