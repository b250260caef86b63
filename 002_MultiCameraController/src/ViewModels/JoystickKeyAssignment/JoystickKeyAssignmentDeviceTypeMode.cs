/*
 * Drives the joystick key-assignment view model for one device type and switches between a fixed
 * default mode and an editable custom mode. Restore and initialize calls copy keys from the device
 * defaults or the stored custom list into the view model's Assignments, then recompute which rows
 * are editable and which values each row offers. Per-row edits go through BeforeUpdate and
 * DeleteKey, which check the shared error helper first and return the rows whose display must be
 * refreshed. Two function pairs, PovPrevious/PovNext and FocusTargetLeft/FocusTargetRight, are
 * linked: giving either member POV assigns POV to both and locks the second member.
 */
using MultiCameraController.Models.States;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    public class JoystickKeyAssignmentDeviceTypeMode
    {
        private readonly JoystickKeyAssignmentViewModel _vm;
        private readonly JoystickKeyAssignmentDeviceType _deviceType;
        /// <summary>
        /// Functions whose rows stay read-only in custom mode, whatever key they hold.
        /// </summary>
        private readonly List<JoystickControllerFunction> _notEditableFunctions;
        /// <summary>
        /// Candidate value sets; GetSettingList picks the first entry that claims a function.
        /// </summary>
        private readonly List<JoystickKeyAssignmentFunctionValue> _functionValueList;
        /// <summary>
        /// Conflict state shared by every edit path and reset at the start of each restore or
        /// initialize call; while it reports an error, BeforeUpdate stops early and DeleteKey hands
        /// the row to it.
        /// </summary>
        private readonly JoystickKeyAssignmentDeviceTypeModeError _error;
        /// <summary>
        /// The camera-target pair: when either member is set to POV, both receive POV.
        /// </summary>
        private static readonly List<JoystickControllerFunction> _functionUpdateCameraTarget = new()
        {
            JoystickControllerFunction.PovPrevious,
            JoystickControllerFunction.PovNext,
        };

        private static readonly List<JoystickControllerFunction> _functionUpdateFocusTarget = new()
        {
            JoystickControllerFunction.FocusTargetLeft,
            JoystickControllerFunction.FocusTargetRight,
        };

        /// <summary>
        /// Editability applied once the camera pair holds POV: PovNext is locked because it follows
        /// PovPrevious, and the other three rows are made editable. The focus table below does the
        /// same for FocusTargetRight.
        /// </summary>
        private static readonly List<(JoystickControllerFunction, bool)> _functionEditableCameraTarget = new()
        {
            (JoystickControllerFunction.PovPrevious, true),
            (JoystickControllerFunction.PovNext, false),
            (JoystickControllerFunction.FocusTargetLeft, true),
            (JoystickControllerFunction.FocusTargetRight, true),
        };

        private static readonly List<(JoystickControllerFunction, bool)> _functionEditableFocusTarget = new()
        {
            (JoystickControllerFunction.PovPrevious, true),
            (JoystickControllerFunction.PovNext, true),
            (JoystickControllerFunction.FocusTargetLeft, true),
            (JoystickControllerFunction.FocusTargetRight, false),
        };

        public JoystickKeyAssignmentDeviceTypeMode(
            JoystickKeyAssignmentViewModel vm,
            JoystickKeyAssignmentDeviceType deviceType,
            List<JoystickControllerFunction> notEditableFunctions,
            List<JoystickKeyAssignmentFunctionValue> functionValueList)
        {
            _vm = vm;
            _deviceType = deviceType;
            _notEditableFunctions = notEditableFunctions;
            _functionValueList = functionValueList;
            _error = new JoystickKeyAssignmentDeviceTypeModeError();
        }

        /// <summary>
        /// Puts the view into non-custom mode and reloads defaults; IsButtonCustom must be cleared
        /// before RestoreAssignments, because that flag picks which restore branch runs.
        /// </summary>
        public void Initialize()
        {
            _error.Initialize();

            _vm.EnabledButtonCustom = true;
            _vm.VisibilityAssignments = Visibility.Visible;

            _vm.IsButtonCustom = false;

            RestoreAssignments();
        }

        /// <summary>
        /// Resets every row to the device defaults but leaves the custom flag as it is, so in
        /// custom mode the rows stay editable except the fixed list and POV-locked rows.
        /// </summary>
        public void InitializeAssignments()
        {
            _error.Initialize();
            UpdateAssignments(FunctionJoystickKeyAssignment.CreateDefalutAssignments(_deviceType).ToList());
        }

        /// <summary>
        /// Reloads keys from the stored custom list when custom mode is on, otherwise from the
        /// device defaults.
        /// </summary>
        public void RestoreAssignments()
        {
            _error.Initialize();

            if (_vm.IsButtonCustom)
            {
                RestoreAssignmentsCustomOn();
            }
            else
            {
                RestoreAssignmentsCustomOff();
            }
        }

        /// <summary>
        /// Recomputes enablement, editability and setting lists without changing any key, using the
        /// same POV rules as UpdateAssignments.
        /// </summary>
        public void RestoreStyle()
        {
            _error.Initialize();

            _vm.EnabledButtonCustom = true;
            _vm.VisibilityAssignments = Visibility.Visible;

            if (_vm.IsButtonCustom)
            {
                _vm.EnabledDeviceType = false;
                _vm.EnabledButtonInitialize = true;

                foreach (ObservableFunctionJoystickKeyAssignment assignment in _vm.Assignments)
                {
                    assignment.IsEditable = !_notEditableFunctions.Any(f => f == assignment.Function);
                    assignment.SettingList = GetSettingList(assignment.Function);
                }

                // If PovPrevious holds POV, the camera table is applied. The focus check runs
                // second, so where both tables name a row, the focus table's value is the one that
                // stays.
                var pov = _vm.Assignments.FirstOrDefault(a => a.Function == JoystickControllerFunction.PovPrevious);
                if (pov != null && pov.Key == JoystickControllerValue.POV)
                {
                    foreach (var (function, isEditable) in _functionEditableCameraTarget)
                    {
                        _vm.Assignments.First(a => a.Function == function).IsEditable = isEditable;
                    }
                }

                var ft = _vm.Assignments.FirstOrDefault(a => a.Function == JoystickControllerFunction.FocusTargetLeft);
                if (ft != null && ft.Key == JoystickControllerValue.POV)
                {
                    foreach (var (function, isEditable) in _functionEditableFocusTarget)
                    {
                        _vm.Assignments.First(a => a.Function == function).IsEditable = isEditable;
                    }
                }
            }
            else
            {
                // Default mode: keys come from the device type, so every row is read-only, the
                // device type can be changed and initialize is disabled.
                _vm.EnabledDeviceType = true;
                _vm.EnabledButtonInitialize = false;

                foreach (ObservableFunctionJoystickKeyAssignment assignment in _vm.Assignments)
                {
                    assignment.IsEditable = false;
                    assignment.SettingList = GetSettingList(assignment.Function);
                }
            }
        }

        /// <summary>
        /// Returns the rows to refresh after an edit. The list is empty when the row did not change
        /// or when the new key conflicts, in which case the error helper holds the conflict.
        /// Otherwise it is whatever BeforeUpdateNormal changed.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> BeforeUpdate(ObservableFunctionJoystickKeyAssignment assignment)
        {
            if (!assignment.IsChanged)
            {
                return new List<ObservableFunctionJoystickKeyAssignment>();
            }

            _error.Check(assignment.Key, _vm.Assignments);

            if (_error.IsError)
            {
                return new List<ObservableFunctionJoystickKeyAssignment>();
            }

            return BeforeUpdateNormal(assignment);
        }

        public List<ObservableFunctionJoystickKeyAssignment> ClearError(ObservableFunctionJoystickKeyAssignment assignment)
        {
            return _error.Clear(assignment);
        }

        public void CancelError()
        {
            _error.Cancel();
        }

        /// <summary>
        /// While a conflict is pending, deletion goes to the error helper so it can deal with that
        /// conflict; otherwise the key is cleared normally.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> DeleteKey(ObservableFunctionJoystickKeyAssignment assignment)
        {
            if (!_error.IsError)
            {
                return DeleteKeyNormal(assignment);
            }

            return _error.DeleteKey(assignment);
        }

        /// <summary>
        /// Returns the value dictionary of the first entry in _functionValueList that contains the
        /// function, or an empty dictionary when none does.
        /// </summary>
        public Dictionary<JoystickControllerValue, string> GetSettingList(JoystickControllerFunction function)
        {
            Dictionary<JoystickControllerValue, string> list = new();

            foreach (var functionValue in _functionValueList)
            {
                if (functionValue.ContainsFunctions(function))
                {
                    list = functionValue.GetValueDictionary();
                    break;
                }
            }

            return list;
        }

        private void RestoreAssignmentsCustomOn()
        {
            _vm.EnabledDeviceType = false;
            _vm.EnabledButtonInitialize = true;
            UpdateAssignments(_vm.GetStoreCustomList(_deviceType));
        }

        /// <summary>
        /// Unlike UpdateAssignments, this locks every row and applies no POV pairing rule; rows
        /// with no default entry are left untouched.
        /// </summary>
        private void RestoreAssignmentsCustomOff()
        {
            _vm.EnabledDeviceType = true;
            _vm.EnabledButtonInitialize = false;

            foreach (var defaultAssignment in FunctionJoystickKeyAssignment.CreateDefalutAssignments(_deviceType))
            {
                var assignment = _vm.Assignments.Where(a => a.Function == defaultAssignment.Function).FirstOrDefault();
                if (assignment != null)
                {
                    assignment.SettingList = GetSettingList(assignment.Function);
                    assignment.Key = defaultAssignment.Key;
                    // Setting PreviousKey equal to Key records the loaded value as the committed
                    // one.
                    assignment.PreviousKey = assignment.Key;
                    assignment.IsError = false;
                    assignment.IsEditable = false;
                }
            }
        }

        /// <summary>
        /// Copies keys from the source list into the rows with the same function and skips source
        /// entries that have no matching row. Editability comes from the fixed list first, then the
        /// POV tables override it.
        /// </summary>
        private void UpdateAssignments(List<FunctionJoystickKeyAssignment> sourceAssignments)
        {
            foreach (var sourceAssignment in sourceAssignments)
            {
                var assignment = _vm.Assignments.Where(a => a.Function == sourceAssignment.Function).FirstOrDefault();
                if (assignment != null)
                {
                    assignment.SettingList = GetSettingList(assignment.Function);
                    assignment.Key = sourceAssignment.Key;
                    assignment.PreviousKey = assignment.Key;
                    assignment.IsError = false;
                    assignment.IsEditable = !_notEditableFunctions.Any(f => f == assignment.Function);
                }
            }

            // First throws if a function named in a table has no row, so Assignments must contain
            // all four paired functions.
            var pov = _vm.Assignments.FirstOrDefault(a => a.Function == JoystickControllerFunction.PovPrevious);
            if (pov != null && pov.Key == JoystickControllerValue.POV)
            {
                foreach (var (function, isEditable) in _functionEditableCameraTarget)
                {
                    _vm.Assignments.First(a => a.Function == function).IsEditable = isEditable;
                }
            }

            var ft = _vm.Assignments.FirstOrDefault(a => a.Function == JoystickControllerFunction.FocusTargetLeft);
            if (ft != null && ft.Key == JoystickControllerValue.POV)
            {
                foreach (var (function, isEditable) in _functionEditableFocusTarget)
                {
                    _vm.Assignments.First(a => a.Function == function).IsEditable = isEditable;
                }
            }
        }

        /// <summary>
        /// Applies one accepted edit and its effects on the paired rows. Example: setting
        /// PovPrevious to POV skips both unlink checks, selects the camera pair, writes POV into
        /// PovPrevious and PovNext, returns both and locks PovNext. Setting PovPrevious to any
        /// other value while PovNext holds POV clears PovNext to None, unlocks it and returns
        /// [PovNext, PovPrevious].
        /// </summary>
        private List<ObservableFunctionJoystickKeyAssignment> BeforeUpdateNormal(ObservableFunctionJoystickKeyAssignment assignment)
        {
            List<ObservableFunctionJoystickKeyAssignment> updateAssignments = new();

            // Moving the leading row off POV breaks the pair, so a follower still on POV is
            // cleared and opened for editing again.
            if (assignment.Function == JoystickControllerFunction.PovPrevious && assignment.Key != JoystickControllerValue.POV)
            {
                var next = _vm.Assignments.First(a => a.Function == JoystickControllerFunction.PovNext);
                if (next.Key == JoystickControllerValue.POV)
                {
                    next.IsEditable = true;
                    next.Key = JoystickControllerValue.None;
                    next.PreviousKey = next.Key;
                    updateAssignments.Add(next);
                }
            }

            if (assignment.Function == JoystickControllerFunction.FocusTargetLeft && assignment.Key != JoystickControllerValue.POV)
            {
                var right = _vm.Assignments.First(a => a.Function == JoystickControllerFunction.FocusTargetRight);
                if (right.Key == JoystickControllerValue.POV)
                {
                    right.IsEditable = true;
                    right.Key = JoystickControllerValue.None;
                    right.PreviousKey = right.Key;
                    updateAssignments.Add(right);
                }
            }

            // The edited row is itself in its pair list, so it is returned through the pair loop
            // rather than through the else branch.
            if (assignment.Key == JoystickControllerValue.POV)
            {
                List<JoystickControllerFunction> pairFunctions = new();
                List<(JoystickControllerFunction, bool)> editableTargetFunctions = new();
                if (_functionUpdateCameraTarget.Contains(assignment.Function))
                {
                    pairFunctions = _functionUpdateCameraTarget;
                    editableTargetFunctions = _functionEditableCameraTarget;
                }
                else if (_functionUpdateFocusTarget.Contains(assignment.Function))
                {
                    pairFunctions = _functionUpdateFocusTarget;
                    editableTargetFunctions = _functionEditableFocusTarget;
                }

                foreach (var function in pairFunctions)
                {
                    var pair = _vm.Assignments.First(a => a.Function == function);
                    pair.Key = JoystickControllerValue.POV;
                    pair.PreviousKey = pair.Key;
                    updateAssignments.Add(pair);
                }

                foreach (var (function, isEditable) in editableTargetFunctions)
                {
                    _vm.Assignments.First(a => a.Function == function).IsEditable = isEditable;
                }

                return updateAssignments;
            }
            else
            {
                // A non-POV key is committed by setting PreviousKey to match it.
                assignment.PreviousKey = assignment.Key;
                updateAssignments.Add(assignment);
            }

            return updateAssignments;
        }

        /// <summary>
        /// Clears a row's key and returns the rows to refresh; a row already at None gives an empty
        /// list. Clearing PovPrevious or FocusTargetLeft while it holds POV also clears and unlocks
        /// its follower, which is returned before the row itself.
        /// </summary>
        private List<ObservableFunctionJoystickKeyAssignment> DeleteKeyNormal(ObservableFunctionJoystickKeyAssignment assignment)
        {
            List<ObservableFunctionJoystickKeyAssignment> updateAssignments = new();

            if (assignment.Key == JoystickControllerValue.None)
            {
                return updateAssignments;
            }

            if (assignment.Function == JoystickControllerFunction.PovPrevious && assignment.Key == JoystickControllerValue.POV)
            {
                var next = _vm.Assignments.First(a => a.Function == JoystickControllerFunction.PovNext);
                next.Key = JoystickControllerValue.None;
                next.PreviousKey = next.Key;
                next.IsEditable = true;
                updateAssignments.Add(next);
            }

            if (assignment.Function == JoystickControllerFunction.FocusTargetLeft && assignment.Key == JoystickControllerValue.POV)
            {
                var right = _vm.Assignments.First(a => a.Function == JoystickControllerFunction.FocusTargetRight);
                right.Key = JoystickControllerValue.None;
                right.PreviousKey = right.Key;
                right.IsEditable = true;
                updateAssignments.Add(right);
            }

            assignment.Key = JoystickControllerValue.None;
            assignment.PreviousKey = assignment.Key;
            updateAssignments.Add(assignment);
            return updateAssignments;
        }
    }
}
