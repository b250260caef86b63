/*
 * Configures the key-assignment editor for device type 2 with the same structure as the other
 * device types: four static tables pairing function groups with the joystick inputs they may take,
 * wrapped in one shared JoystickKeyAssignmentDeviceTypeMode built with Type2. Type 2 narrows the
 * axis choices. Pan, tilt and zoom lose the X and Y rotation axes. PTZSpeed is offered only None
 * or a single combined RotationXaxisRotationYaxis value, and is also placed on the not-editable
 * list. The navigation and preset tables match type 1's, and all interface methods forward to the
 * shared object, which holds all assignment state.
 */
using System.Collections.Generic;

using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    public class JoystickKeyAssignmentDeviceTypeModeType2 : IJoystickKeyAssignmentDeviceTypeMode
    {
        /// <summary>
        /// PTZSpeed is the only entry, so it is the one function type 2 passes as not editable. Its
        /// value table still exists and is passed in the group list as well.
        /// </summary>
        private static readonly List<JoystickControllerFunction> _notEditableFunctions = new()
        {
            JoystickControllerFunction.PTZSpeed,
        };

        /// <summary>
        /// Set once in the constructor and read by every forwarding method; nothing else is stored
        /// per instance.
        /// </summary>
        private readonly JoystickKeyAssignmentDeviceTypeMode _deviceTypeMode;

        /// <summary>
        /// Five choices: None, Xaxis, Yaxis, Zaxis and RotationZaxis. RotationXaxis and
        /// RotationYaxis are absent here and appear only inside the combined
        /// RotationXaxisRotationYaxis value of the PTZSpeed table.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _panTiltZoomFunctionValue = new(
            new List<JoystickControllerFunction>
            {
                JoystickControllerFunction.Pan, JoystickControllerFunction.Tilt, JoystickControllerFunction.Zoom,
            },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.Xaxis, JoystickControllerValue.Yaxis,
                JoystickControllerValue.Zaxis, JoystickControllerValue.RotationZaxis,
            });

        /// <summary>
        /// Two entries only: None and RotationXaxisRotationYaxis, one value naming two rotation
        /// axes together. Type 1 lists eight single inputs for PTZSpeed instead.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _ptzFunctionValue = new(
            new List<JoystickControllerFunction>
                {
                    JoystickControllerFunction.PTZSpeed,
                },
            new List<JoystickControllerValue>
                {
                    JoystickControllerValue.None, JoystickControllerValue.RotationXaxisRotationYaxis,
                });

        /// <summary>
        /// Same 34 entries as type 1: None, POV and Button1 through Button32. POV appears in no
        /// other type 2 table.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _povFunctionValue = new(
            new List<JoystickControllerFunction>
            {
                JoystickControllerFunction.PovPrevious, JoystickControllerFunction.PovNext,
                JoystickControllerFunction.FocusTargetLeft, JoystickControllerFunction.FocusTargetRight,
            },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.POV, JoystickControllerValue.Button1,
                JoystickControllerValue.Button2, JoystickControllerValue.Button3, JoystickControllerValue.Button4,
                JoystickControllerValue.Button5, JoystickControllerValue.Button6, JoystickControllerValue.Button7,
                JoystickControllerValue.Button8, JoystickControllerValue.Button9, JoystickControllerValue.Button10,
                JoystickControllerValue.Button11, JoystickControllerValue.Button12, JoystickControllerValue.Button13,
                JoystickControllerValue.Button14, JoystickControllerValue.Button15, JoystickControllerValue.Button16,
                JoystickControllerValue.Button17, JoystickControllerValue.Button18, JoystickControllerValue.Button19,
                JoystickControllerValue.Button20, JoystickControllerValue.Button21, JoystickControllerValue.Button22,
                JoystickControllerValue.Button23, JoystickControllerValue.Button24, JoystickControllerValue.Button25,
                JoystickControllerValue.Button26, JoystickControllerValue.Button27, JoystickControllerValue.Button28,
                JoystickControllerValue.Button29, JoystickControllerValue.Button30, JoystickControllerValue.Button31,
                JoystickControllerValue.Button32,
            });

        /// <summary>
        /// Same sixteen functions and 33 values (None plus Button1 to Button32) as type 1. Type 2
        /// therefore differs from type 1 only in its two axis tables and its not-editable list.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _otherFunctionValue = new(
            new List<JoystickControllerFunction>
            {
                JoystickControllerFunction.PresetPageNext, JoystickControllerFunction.PresetPagePrevious,
                JoystickControllerFunction.ApplyPresetHome, JoystickControllerFunction.ApplyPreset1,
                JoystickControllerFunction.ApplyPreset2, JoystickControllerFunction.ApplyPreset3,
                JoystickControllerFunction.ApplyPreset4, JoystickControllerFunction.ApplyPreset5,
                JoystickControllerFunction.ApplyPreset6, JoystickControllerFunction.ApplyPreset7,
                JoystickControllerFunction.ApplyPreset8, JoystickControllerFunction.ApplyPreset9,
                JoystickControllerFunction.ApplyPreset10, JoystickControllerFunction.SelectAllCamera,
                JoystickControllerFunction.ReleaseControlTarget, JoystickControllerFunction.OneShotAf,
            },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.Button1, JoystickControllerValue.Button2,
                JoystickControllerValue.Button3, JoystickControllerValue.Button4, JoystickControllerValue.Button5,
                JoystickControllerValue.Button6, JoystickControllerValue.Button7, JoystickControllerValue.Button8,
                JoystickControllerValue.Button9, JoystickControllerValue.Button10, JoystickControllerValue.Button11,
                JoystickControllerValue.Button12, JoystickControllerValue.Button13, JoystickControllerValue.Button14,
                JoystickControllerValue.Button15, JoystickControllerValue.Button16, JoystickControllerValue.Button17,
                JoystickControllerValue.Button18, JoystickControllerValue.Button19, JoystickControllerValue.Button20,
                JoystickControllerValue.Button21, JoystickControllerValue.Button22, JoystickControllerValue.Button23,
                JoystickControllerValue.Button24, JoystickControllerValue.Button25, JoystickControllerValue.Button26,
                JoystickControllerValue.Button27, JoystickControllerValue.Button28, JoystickControllerValue.Button29,
                JoystickControllerValue.Button30, JoystickControllerValue.Button31, JoystickControllerValue.Button32,
            });

        /// <summary>
        /// The group list is rebuilt for each instance, but it holds the same static table objects
        /// each time, in the order pan/tilt/zoom, PTZ speed, POV, other.
        /// </summary>
        public JoystickKeyAssignmentDeviceTypeModeType2(JoystickKeyAssignmentViewModel vm)
        {
            _deviceTypeMode = new JoystickKeyAssignmentDeviceTypeMode(vm, JoystickKeyAssignmentDeviceType.Type2,
                _notEditableFunctions,
                new List<JoystickKeyAssignmentFunctionValue>
                {
                    _panTiltZoomFunctionValue, _ptzFunctionValue, _povFunctionValue,
                    _otherFunctionValue,
                });
        }

        public void Initialize()
        {
            _deviceTypeMode.Initialize();
        }

        /// <summary>
        /// What InitializeAssignments does for type 2 is decided by the shared object and the
        /// tables it was given, not by code here.
        /// </summary>
        public void InitializeAssignments()
        {
            _deviceTypeMode.InitializeAssignments();
        }

        public void RestoreAssignments()
        {
            _deviceTypeMode.RestoreAssignments();
        }

        public void RestoreStyle()
        {
            _deviceTypeMode.RestoreStyle();
        }

        /// <summary>
        /// The returned list comes straight from the shared object and is neither copied nor
        /// filtered here.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> BeforeUpdate(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.BeforeUpdate(assignment);
        }

        public List<ObservableFunctionJoystickKeyAssignment> ClearError(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.ClearError(assignment);
        }

        public void CancelError()
        {
            _deviceTypeMode.CancelError();
        }

        /// <summary>
        /// The list returned for a deleted key is the shared object's own result, passed through
        /// untouched.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> DeleteKey(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.DeleteKey(assignment);
        }

        /// <summary>
        /// Returns the value choices allowed for function under the type 2 tables.
        /// </summary>
        public Dictionary<JoystickControllerValue, string> GetSettingList(JoystickControllerFunction function)
        {
            return _deviceTypeMode.GetSettingList(function);
        }
    }
}
