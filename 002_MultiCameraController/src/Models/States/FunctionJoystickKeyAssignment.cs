using System.Collections.Generic;
using System.Linq;

namespace MultiCameraController.Models.States;

/// <summary>
/// Which joystick input (axis, hat or button) runs one function.
/// </summary>
public class FunctionJoystickKeyAssignment
{
    public FunctionJoystickKeyAssignment(JoystickControllerFunction function, JoystickControllerValue key)
    {
        Function = function;
        Key = key;
    }

    public JoystickControllerFunction Function { get; }

    public JoystickControllerValue Key { get; }

    /// <summary>
    /// The default assignment of a device type: one row for each function, in the order of
    /// JoystickControllerFunction. Auto detection assigns nothing itself (the joystick then uses
    /// the type 1 axes and the hat, see JoystickIO); types 1 to 3 take the stick's X and Y for
    /// pan and tilt and differ in their zoom and speed axes; the buttons are the same for all.
    /// </summary>
    public static IEnumerable<FunctionJoystickKeyAssignment> CreateDefalutAssignments(JoystickKeyAssignmentDeviceType deviceType)
    {
        var keys = deviceType switch
        {
            JoystickKeyAssignmentDeviceType.Type1 => Axes(JoystickControllerValue.RotationZaxis, JoystickControllerValue.Sliders),
            JoystickKeyAssignmentDeviceType.Type2 => Axes(JoystickControllerValue.RotationZaxis, JoystickControllerValue.RotationXaxisRotationYaxis),
            JoystickKeyAssignmentDeviceType.Type3 => Axes(JoystickControllerValue.RotationXaxis, JoystickControllerValue.ZaxisRotationZaxis),
            _ => new Dictionary<JoystickControllerFunction, JoystickControllerValue>(),
        };

        return System.Enum.GetValues<JoystickControllerFunction>()
            .Where(f => f != JoystickControllerFunction.None)
            .Select(f => new FunctionJoystickKeyAssignment(f, keys.TryGetValue(f, out var key) ? key : JoystickControllerValue.None))
            .ToList();
    }

    private static Dictionary<JoystickControllerFunction, JoystickControllerValue> Axes(JoystickControllerValue zoom, JoystickControllerValue ptzSpeed)
    {
        return new Dictionary<JoystickControllerFunction, JoystickControllerValue>
        {
            [JoystickControllerFunction.Pan] = JoystickControllerValue.Xaxis,
            [JoystickControllerFunction.Tilt] = JoystickControllerValue.Yaxis,
            [JoystickControllerFunction.Zoom] = zoom,
            [JoystickControllerFunction.PTZSpeed] = ptzSpeed,
            [JoystickControllerFunction.PovPrevious] = JoystickControllerValue.POV,
            [JoystickControllerFunction.PovNext] = JoystickControllerValue.POV,
            [JoystickControllerFunction.OneShotAf] = JoystickControllerValue.Button1,
            [JoystickControllerFunction.ApplyPresetHome] = JoystickControllerValue.Button2,
            [JoystickControllerFunction.ApplyPreset1] = JoystickControllerValue.Button3,
            [JoystickControllerFunction.ApplyPreset2] = JoystickControllerValue.Button4,
            [JoystickControllerFunction.ApplyPreset3] = JoystickControllerValue.Button5,
            [JoystickControllerFunction.ApplyPreset4] = JoystickControllerValue.Button6,
            [JoystickControllerFunction.ApplyPreset5] = JoystickControllerValue.Button7,
            [JoystickControllerFunction.ApplyPreset6] = JoystickControllerValue.Button8,
            [JoystickControllerFunction.ApplyPreset7] = JoystickControllerValue.Button9,
            [JoystickControllerFunction.ApplyPreset8] = JoystickControllerValue.Button10,
            [JoystickControllerFunction.ApplyPreset9] = JoystickControllerValue.Button11,
            [JoystickControllerFunction.ApplyPreset10] = JoystickControllerValue.Button12,
            [JoystickControllerFunction.PresetPagePrevious] = JoystickControllerValue.Button13,
            [JoystickControllerFunction.PresetPageNext] = JoystickControllerValue.Button14,
            [JoystickControllerFunction.SelectAllCamera] = JoystickControllerValue.Button15,
            [JoystickControllerFunction.ReleaseControlTarget] = JoystickControllerValue.Button16,
        };
    }
}
