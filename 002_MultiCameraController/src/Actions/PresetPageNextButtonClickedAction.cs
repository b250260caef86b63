using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Show the next preset page.
/// </summary>
public class PresetPageNextButtonClickedAction : IAction
{
}
