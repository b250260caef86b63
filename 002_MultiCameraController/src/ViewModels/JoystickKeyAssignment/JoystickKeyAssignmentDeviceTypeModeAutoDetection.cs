/*
 * Shows the joystick key-assignment rows while the device type is auto-detected, filling them with
 * the default keys for the device type. Initialize sets the view-model flags and then loads the
 * defaults through RestoreAssignments and InitializeAssignments. RestoreStyle reapplies only the
 * flags and locks each row. The editing and error hooks of the mode interface return empty lists
 * or do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Models.States;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    /// <summary>
    /// JoystickKeyAssignmentViewModelのデバイスタイプ設定が自動検出の場合に使用する状態クラス。
    /// </summary>
    public class JoystickKeyAssignmentDeviceTypeModeAutoDetection : IJoystickKeyAssignmentDeviceTypeMode
    {
        /// <summary>
        /// Every function a row may have in this mode, each paired only with
        /// JoystickControllerValue.None; GetSettingList builds its choices from this shared static
        /// set.
        /// </summary>
        private static readonly JoystickKeyAssignmentFunctionValue _allFunctionValue =
            new(
                new List<JoystickControllerFunction>()
                {
                    JoystickControllerFunction.Pan,
                    JoystickControllerFunction.Tilt,
                    JoystickControllerFunction.Zoom,
                    JoystickControllerFunction.PTZSpeed,
                    JoystickControllerFunction.PovPrevious,
                    JoystickControllerFunction.PovNext,
                    JoystickControllerFunction.PresetPageNext,
                    JoystickControllerFunction.PresetPagePrevious,
                    JoystickControllerFunction.ApplyPresetHome,
                    JoystickControllerFunction.ApplyPreset1,
                    JoystickControllerFunction.ApplyPreset2,
                    JoystickControllerFunction.ApplyPreset3,
                    JoystickControllerFunction.ApplyPreset4,
                    JoystickControllerFunction.ApplyPreset5,
                    JoystickControllerFunction.ApplyPreset6,
                    JoystickControllerFunction.ApplyPreset7,
                    JoystickControllerFunction.ApplyPreset8,
                    JoystickControllerFunction.ApplyPreset9,
                    JoystickControllerFunction.ApplyPreset10,
                    JoystickControllerFunction.SelectAllCamera,
                    JoystickControllerFunction.ReleaseControlTarget,
                    JoystickControllerFunction.OneShotAf,
                    JoystickControllerFunction.FocusTargetLeft,
                    JoystickControllerFunction.FocusTargetRight,
                },
                new List<JoystickControllerValue>() { JoystickControllerValue.None }
            );
        private readonly JoystickKeyAssignmentViewModel _vm;
        private readonly JoystickKeyAssignmentDeviceType _deviceType;


        public JoystickKeyAssignmentDeviceTypeModeAutoDetection(JoystickKeyAssignmentViewModel vm)
        {
            _vm = vm;
        }
        /// <summary>
        /// Leaves only the device-type selector enabled, turns off the custom and initialize
        /// buttons, hides the rows, and then loads the default keys.
        /// </summary>
        public void Initialize()
        {
            _vm.EnabledDeviceType = true;
            _vm.EnabledButtonCustom = false;
            _vm.EnabledButtonInitialize = false;
            _vm.VisibilityAssignments = System.Windows.Visibility.Hidden;

            _vm.IsButtonCustom = false;

            //機能割当とデフォルトのキー割当を表示
            RestoreAssignments();
        }
        /// <summary>
        /// Gives each row whose function has a default the default key and a fresh choice list.
        /// Defaults with no matching row are skipped, and rows with no default keep their values.
        /// </summary>
        public void InitializeAssignments()
        {
            //機能割当とデフォルトのキー割当を表示
            foreach (FunctionJoystickKeyAssignment defaultAssignments in FunctionJoystickKeyAssignment.CreateDefalutAssignments(_deviceType))
            {
                ObservableFunctionJoystickKeyAssignment? assignment = _vm.Assignments.Where((a) => a.Function == defaultAssignments.Function).FirstOrDefault();
                if (assignment is null)
                {
                    continue;
                }

                //設定中の機能、または、空値もこの中に含まれる場合は、値を更新
                assignment.SettingList = GetSettingList(assignment.Function);
                //機能割当の値を更新
                assignment.Key = defaultAssignments.Key;
                // Making PreviousKey equal Key commits the default, so a later rollback has no
                // older key to return to.
                assignment.PreviousKey = assignment.Key;
                assignment.IsError = false;
                // Rows stay locked in this mode.
                assignment.IsEditable = false;
            }
        }
        public void RestoreAssignments()
        {
            //機能割当とデフォルトのキー割当を表示
            InitializeAssignments();
        }
        /// <summary>
        /// Sets the same flags as Initialize but leaves IsButtonCustom and the keys alone, then
        /// locks each row and rebuilds its choice list.
        /// </summary>
        public void RestoreStyle()
        {
            _vm.EnabledDeviceType = true;
            _vm.EnabledButtonCustom = false;
            _vm.EnabledButtonInitialize = false;
            _vm.VisibilityAssignments = System.Windows.Visibility.Hidden;

            //編集不可能にして元の値に戻す
            foreach (var assignment in _vm.Assignments)
            {
                assignment.IsEditable = false;
                assignment.SettingList = GetSettingList(assignment.Function);
            }
        }
        /// <summary>
        /// Rows cannot be edited in this mode, so the edit, error and delete hooks report no rows
        /// to restore.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> BeforeUpdate(ObservableFunctionJoystickKeyAssignment assignment)
        {
            //空のリストを返す
            return [];
        }
        public List<ObservableFunctionJoystickKeyAssignment> ClearError(ObservableFunctionJoystickKeyAssignment assignment)
        {
            //空のリストを返す
            return [];
        }
        public void CancelError() { }

        public List<ObservableFunctionJoystickKeyAssignment> DeleteKey(ObservableFunctionJoystickKeyAssignment assignment)
        {
            //空のリストを返す
            return [];
        }
        /// <summary>
        /// Returns the shared dictionary from _allFunctionValue when the function is one of its
        /// listed ones, and otherwise an empty dictionary. For example, Pan gets the shared
        /// choices.
        /// </summary>
        public Dictionary<JoystickControllerValue, string> GetSettingList(JoystickControllerFunction function)
        {
            //ジョイスティックの中では制限チェックを行わなので、すべてを返す
            Dictionary<JoystickControllerValue, string> list = new();
            if (_allFunctionValue.ContainsFunctions(function))
            {
                //設定中の機能、または、空値もこの中に含まれる場合は、リストを更新
                list = _allFunctionValue.GetValueDictionary();
            }

            return list;
        }
    }
}
