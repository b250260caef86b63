using System.Collections.Generic;
using System.Linq;

namespace MultiCameraController.Models.States;

/// <summary>
/// The custom assignment kept for one device type.
/// </summary>
public class FunctionJoystickKeyAssignmentCustom
{
    public JoystickKeyAssignmentDeviceType DeviceType { get; set; }

    public List<FunctionJoystickKeyAssignment> JoystickKeyAssignmentList { get; set; } = new();

    /// <summary>
    /// A custom assignment that starts as the device type's defaults.
    /// </summary>
    public static FunctionJoystickKeyAssignmentCustom CreateDefault(JoystickKeyAssignmentDeviceType deviceType)
    {
        return new FunctionJoystickKeyAssignmentCustom
        {
            DeviceType = deviceType,
            JoystickKeyAssignmentList = FunctionJoystickKeyAssignment.CreateDefalutAssignments(deviceType).ToList(),
        };
    }
}
