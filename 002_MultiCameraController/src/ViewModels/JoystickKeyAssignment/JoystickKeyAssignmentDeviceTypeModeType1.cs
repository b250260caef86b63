/*
 * Configures the joystick key-assignment editor for device type 1. It declares which joystick
 * inputs each group of controller functions may be given, and hands those tables to one shared
 * JoystickKeyAssignmentDeviceTypeMode. The constructor builds that shared object with Type1, an
 * empty not-editable list and the four group tables in a fixed order: pan/tilt/zoom, PTZ speed,
 * POV-style navigation, then presets and other buttons. Every interface method forwards its
 * argument and result to that object unchanged, so all assignment state and any required call
 * order live there, not here.
 */
using System.Collections.Generic;

using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    public class JoystickKeyAssignmentDeviceTypeModeType1 : IJoystickKeyAssignmentDeviceTypeMode
    {
        /// <summary>
        /// Empty for type 1, so no function is put on the not-editable list; types 2 and 3 put
        /// PTZSpeed here instead. The list is static, so every instance passes the same list
        /// object.
        /// </summary>
        private static readonly List<JoystickControllerFunction> _notEditableFunctions = new();

        /// <summary>
        /// The only per-instance state. It is created once in the constructor and never reassigned,
        /// so each wrapper keeps its own shared-mode object even though the tables it receives are
        /// static.
        /// </summary>
        private readonly JoystickKeyAssignmentDeviceTypeMode _deviceTypeMode;

        /// <summary>
        /// Pan, Tilt and Zoom share one list of seven choices: None, the three linear axes and the
        /// three rotation axes. Sliders and buttons are not in it.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _panTiltZoomFunctionValue = new(new List<JoystickControllerFunction>
            {
                JoystickControllerFunction.Pan, JoystickControllerFunction.Tilt, JoystickControllerFunction.Zoom,
            },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.Xaxis, JoystickControllerValue.Yaxis,
                JoystickControllerValue.Zaxis, JoystickControllerValue.RotationXaxis,
                JoystickControllerValue.RotationYaxis, JoystickControllerValue.RotationZaxis,
            });

        /// <summary>
        /// PTZSpeed gets the same seven axis choices as pan/tilt/zoom plus Sliders, eight in all.
        /// Type 1 does not list it as not editable, because its not-editable list is empty.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _ptzFunctionValue = new(
            new List<JoystickControllerFunction>
                {
                    JoystickControllerFunction.PTZSpeed,
                },
            new List<JoystickControllerValue>
            {
                JoystickControllerValue.None, JoystickControllerValue.Xaxis, JoystickControllerValue.Yaxis,
                JoystickControllerValue.Zaxis, JoystickControllerValue.RotationXaxis,
                JoystickControllerValue.RotationYaxis, JoystickControllerValue.RotationZaxis,
                JoystickControllerValue.Sliders,
            });

        /// <summary>
        /// The four navigation functions form the only group whose list holds POV. With None and
        /// Button1 through Button32, the list has 34 entries.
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
        /// Sixteen functions share this list of None plus Button1 to Button32, 33 entries: two
        /// preset-page functions, ApplyPresetHome, ten ApplyPreset entries, SelectAllCamera,
        /// ReleaseControlTarget and OneShotAf. Unlike the navigation group, they are offered no POV
        /// and no axes.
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
        /// Static fields are initialized before any instance constructor runs, so the four tables
        /// already exist when they are placed in the list here. The list order is the order in
        /// which the shared object receives the groups.
        /// </summary>
        public JoystickKeyAssignmentDeviceTypeModeType1(JoystickKeyAssignmentViewModel vm)
        {
            _deviceTypeMode = new JoystickKeyAssignmentDeviceTypeMode(vm, JoystickKeyAssignmentDeviceType.Type1,
                _notEditableFunctions,
                new List<JoystickKeyAssignmentFunctionValue>
                {
                    _panTiltZoomFunctionValue, _ptzFunctionValue, _povFunctionValue,
                    _otherFunctionValue,
                });
        }

        /// <summary>
        /// Adds nothing before or after the call, so changing type 1 initialization means changing
        /// the shared object or the tables passed to it.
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
        /// Returns the shared object's list as is. The wrapper neither copies nor filters it, so
        /// callers see exactly what that object produced for this assignment.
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

        /// <summary>
        /// Takes no assignment and returns nothing, so whatever it undoes is state kept inside the
        /// shared object.
        /// </summary>
        public void CancelError()
        {
            _deviceTypeMode.CancelError();
        }

        /// <summary>
        /// As with BeforeUpdate and ClearError, the returned list passes straight through from the
        /// shared mode object.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> DeleteKey(
            ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _deviceTypeMode.DeleteKey(assignment);
        }

        /// <summary>
        /// Returns the choices the shared editor allows for function on type 1, keyed by value.
        /// </summary>
        public Dictionary<JoystickControllerValue, string> GetSettingList(JoystickControllerFunction function)
        {
            return _deviceTypeMode.GetSettingList(function);
        }
    }
}
