/*
 * Pairs a set of joystick controller functions with the joystick inputs (buttons, POV, axes,
 * sliders) that may be assigned to them, and turns those inputs into display labels. Callers ask
 * ContainsFunctions whether this pairing applies to a given function, then call GetValueDictionary
 * for the value-to-label map. The labels come from one static table shared by all instances and
 * built once from the resource strings.
 */
using MultiCameraController.Models.States;
using MultiCameraController.Properties;
using System.Collections.Generic;
using System.Linq;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    /// <summary>
    /// Each instance is one group: every function in its list can be assigned any value in its
    /// value list.
    /// </summary>
    public class JoystickKeyAssignmentFunctionValue
    {
        /// <summary>
        /// Both lists are stored as given, not copied, so later changes the caller makes to them
        /// show through in both methods.
        /// </summary>
        public JoystickKeyAssignmentFunctionValue(List<JoystickControllerFunction> functions, List<JoystickControllerValue> values)
        {
            _functions = functions;
            _values = values;
        }

        /// <summary>
        /// Neither list is checked for null; a null list throws only when a method first uses it.
        /// </summary>
        private readonly List<JoystickControllerFunction> _functions;
        private readonly List<JoystickControllerValue> _values;

        /// <summary>
        /// List.Contains uses the enum's equality, so this is a linear scan that is true if the
        /// function appears anywhere in the list.
        /// </summary>
        public bool ContainsFunctions(JoystickControllerFunction function) => _functions.Contains(function);
        /// <summary>
        /// Keeps the value list's members, and only those, each paired with its label. Duplicate
        /// values in the list make ToDictionary throw ArgumentException, and a value with no entry
        /// in the static table throws KeyNotFoundException. For example, a list of None and Button3
        /// gives None mapped to an empty string and Button3 mapped to its formatted button label.
        /// </summary>
        public Dictionary<JoystickControllerValue, string> GetValueDictionary()
            =>_values
            .ToDictionary(v => v, v => _valueStringDictionary[v]);

        /// <summary>
        /// Built once, when the class's static fields are initialized, so the labels reflect the
        /// resources and culture at that moment. Button entries pass their number as the first
        /// format argument of the joystickButton resource, for example 3 for Button3. The other
        /// inputs use a fixed resource string each, and None maps to an empty string.
        /// </summary>
        private static readonly Dictionary<JoystickControllerValue, string> _valueStringDictionary = new Dictionary<JoystickControllerValue, string>()
        {
            { JoystickControllerValue.None, string.Empty },
            { JoystickControllerValue.Button1, string.Format(Resources.joystickButton, 1) },
            { JoystickControllerValue.Button2, string.Format(Resources.joystickButton, 2) },
            { JoystickControllerValue.Button3, string.Format(Resources.joystickButton, 3) },
            { JoystickControllerValue.Button4, string.Format(Resources.joystickButton, 4) },
            { JoystickControllerValue.Button5, string.Format(Resources.joystickButton, 5) },
            { JoystickControllerValue.Button6, string.Format(Resources.joystickButton, 6) },
            { JoystickControllerValue.Button7, string.Format(Resources.joystickButton, 7) },
            { JoystickControllerValue.Button8, string.Format(Resources.joystickButton, 8) },
            { JoystickControllerValue.Button9, string.Format(Resources.joystickButton, 9) },
            { JoystickControllerValue.Button10, string.Format(Resources.joystickButton, 10) },
            { JoystickControllerValue.Button11, string.Format(Resources.joystickButton, 11) },
            { JoystickControllerValue.Button12, string.Format(Resources.joystickButton, 12) },
            { JoystickControllerValue.Button13, string.Format(Resources.joystickButton, 13) },
            { JoystickControllerValue.Button14, string.Format(Resources.joystickButton, 14) },
            { JoystickControllerValue.Button15, string.Format(Resources.joystickButton, 15) },
            { JoystickControllerValue.Button16, string.Format(Resources.joystickButton, 16) },
            { JoystickControllerValue.Button17, string.Format(Resources.joystickButton, 17) },
            { JoystickControllerValue.Button18, string.Format(Resources.joystickButton, 18) },
            { JoystickControllerValue.Button19, string.Format(Resources.joystickButton, 19) },
            { JoystickControllerValue.Button20, string.Format(Resources.joystickButton, 20) },
            { JoystickControllerValue.Button21, string.Format(Resources.joystickButton, 21) },
            { JoystickControllerValue.Button22, string.Format(Resources.joystickButton, 22) },
            { JoystickControllerValue.Button23, string.Format(Resources.joystickButton, 23) },
            { JoystickControllerValue.Button24, string.Format(Resources.joystickButton, 24) },
            { JoystickControllerValue.Button25, string.Format(Resources.joystickButton, 25) },
            { JoystickControllerValue.Button26, string.Format(Resources.joystickButton, 26) },
            { JoystickControllerValue.Button27, string.Format(Resources.joystickButton, 27) },
            { JoystickControllerValue.Button28, string.Format(Resources.joystickButton, 28) },
            { JoystickControllerValue.Button29, string.Format(Resources.joystickButton, 29) },
            { JoystickControllerValue.Button30, string.Format(Resources.joystickButton, 30) },
            { JoystickControllerValue.Button31, string.Format(Resources.joystickButton, 31) },
            { JoystickControllerValue.Button32, string.Format(Resources.joystickButton, 32) },
            { JoystickControllerValue.POV, Resources.pov },
            { JoystickControllerValue.Xaxis, Resources.xaxis },
            { JoystickControllerValue.Yaxis, Resources.yaxis },
            { JoystickControllerValue.Zaxis, Resources.zaxis },
            { JoystickControllerValue.RotationXaxis, Resources.rotationXaxis },
            { JoystickControllerValue.RotationXaxisRotationYaxis, Resources.rotationXaxisRotationYaxis },
            { JoystickControllerValue.RotationYaxis, Resources.rotationYaxis },
            { JoystickControllerValue.RotationZaxis, Resources.rotationZaxis },
            { JoystickControllerValue.ZaxisRotationZaxis, Resources.zaxisRotationZaxis },
            { JoystickControllerValue.Sliders, Resources.slider },
        };
    }
}
