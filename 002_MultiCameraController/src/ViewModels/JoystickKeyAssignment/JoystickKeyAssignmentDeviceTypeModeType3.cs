/*
 * Configures the key-assignment editor for device type 3. It builds four static tables of which
 * joystick inputs each group of functions may take and passes them, with Type3 and a not-editable
 * list, to one shared JoystickKeyAssignmentDeviceTypeMode. Type 3 takes the Z axes away from pan,
 * tilt and zoom, which get X, Y and the X and Y rotation axes instead. PTZSpeed is offered only
 * None or a combined ZaxisRotationZaxis value and is marked not editable. The POV and preset
 * tables are the same as in types 1 and 2, and every interface method forwards to the shared
 * object unchanged.
 */
using System.Collections.Generic;

using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    public class JoystickKeyAssignmentDeviceTypeModeType3 : IJoystickKeyAssignmentDeviceTypeMode
    {
        /// <summary>
        /// Holds only PTZSpeed, as type 2 does; type 1 passes an empty list instead.
        /// </summary>
        private static readonly List<JoystickControllerFunction> _notEditableFunctions = new()
        {
            JoystickControllerFunction.PTZSpeed,
        };

        /// <summary>
        /// The only per-instance field; it is assigned in the constructor and used by each
        /// forwarding method.
        /// </summary>
        private readonly JoystickKeyAssignmentDeviceTypeMode _deviceTypeMode;

        /// <summary>
        /// Five choices: None, Xaxis, Yaxis, RotationXaxis and RotationYaxis. Zaxis and
        /// RotationZaxis are absent and appear only inside the combined value in the PTZSpeed
        /// table.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _panTiltZoomFunctionValue = new(
            new List<JoystickControllerFunction>
            {
                JoystickControllerFunction.Pan, JoystickControllerFunction.Tilt, JoystickControllerFunction.Zoom,
            },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.Xaxis, JoystickControllerValue.Yaxis,
                JoystickControllerValue.RotationXaxis, JoystickControllerValue.RotationYaxis,
            });

        /// <summary>
        /// Two entries: None and ZaxisRotationZaxis. The only non-empty choice is therefore the
        /// pair of Z axes that the pan/tilt/zoom table leaves out.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _ptzFunctionValue = new(
            new List<JoystickControllerFunction>
            {
                JoystickControllerFunction.PTZSpeed,
            },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.ZaxisRotationZaxis,
            });

        /// <summary>
        /// Identical to the other device types: 34 entries, made up of None, POV and Button1
        /// through Button32.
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
        /// Sixteen functions share None plus 32 buttons, 33 entries, with no axes and no POV.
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
        /// The static tables are initialized before this runs, so all four references are non-null.
        /// Their order in the list is pan/tilt/zoom, PTZ speed, POV, other, the same as in types 1
        /// and 2.
        /// </summary>
        public JoystickKeyAssignmentDeviceTypeModeType3(JoystickKeyAssignmentViewModel vm)
        {
            _deviceTypeMode = new JoystickKeyAssignmentDeviceTypeMode(vm, JoystickKeyAssignmentDeviceType.Type3,
                _notEditableFunctions,
                new List<JoystickKeyAssignmentFunctionValue>
                {
                    _panTiltZoomFunctionValue, _ptzFunctionValue, _povFunctionValue,
                    _otherFunctionValue,
                });
        }

        /// <summary>
        /// None of the methods below adds any logic, so changing type 3 behavior means changing the
        /// tables above or the shared object.
        /// </summary>
        public void Initialize()
        {
            _deviceTypeMode.Initialize();
        }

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
        /// Returns the shared object's list directly, without copying or filtering.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> BeforeUpdate(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.BeforeUpdate(assignment);
        }

        /// <summary>
        /// The returned list likewise passes through untouched from the shared mode object.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> ClearError(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.ClearError(assignment);
        }

        /// <summary>
        /// Has no argument or result, so any error state it cancels is kept inside the shared
        /// object.
        /// </summary>
        public void CancelError()
        {
            _deviceTypeMode.CancelError();
        }

        public List<ObservableFunctionJoystickKeyAssignment> DeleteKey(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.DeleteKey(assignment);
        }

        /// <summary>
        /// Returns the value choices allowed for function under the type 3 tables.
        /// </summary>
        public Dictionary<JoystickControllerValue, string> GetSettingList(JoystickControllerFunction function)
        {
            // The dictionary comes straight from the shared object; its string values are not
            // built here.
            return _deviceTypeMode.GetSettingList(function);
        }
    }
}
