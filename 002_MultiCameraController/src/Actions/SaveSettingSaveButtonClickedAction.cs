using System.Collections.Generic;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// Save the settings of these cameras on the cameras; the dispatch returns once every camera answered.
/// </summary>
public class SaveSettingSaveButtonClickedAction : IAction
{
    public List<string> MacAddressList { get; set; } = new();
}
