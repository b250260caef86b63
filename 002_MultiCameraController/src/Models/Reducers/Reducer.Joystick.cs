using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// The joystick's part: the preset page and the move of the control target to the previous or
/// next camera.
/// </summary>
public sealed partial class Reducer
{
    private static DetectChanged<int> ReducePresetPageNumber(DetectChanged<int> current, IAction action)
    {
        return action switch
        {
            PresetPageNextButtonClickedAction => current.Changed(current.Entity + 1),
            PresetPagePreviousButtonClickedAction => current.Changed(current.Entity - 1),
            _ => current.Unchanged(),
        };
    }

    /// <summary>
    /// Controls only the camera after (step 1) or before (step -1) the first controlled one, in
    /// slot order, among the slotted cameras that are connectable and enabled, going round at the
    /// ends; with none controlled, the first or the last of them.
    /// </summary>
    private static List<GroupCamera> SelectNeighbourCamera(List<GroupCamera> list, List<Camera> cameras, int step)
    {
        var selectable = list
            .Where(c => c.Order >= 0 && cameras.Any(camera => camera.MacAddress == c.MacAddress && camera.State == CameraState.Connectable && camera.IsControlEnabled))
            .OrderBy(c => c.Order)
            .ToList();
        if (selectable.Count == 0)
        {
            return list;
        }

        var controlled = selectable.FindIndex(c => c.DoesControl);
        var target = controlled < 0
            ? (step > 0 ? selectable[0] : selectable[^1])
            : selectable[(controlled + step + selectable.Count) % selectable.Count];
        return list.Select(c => WithControl(c, c == target)).ToList();
    }
}
