/*
 * Declares what a joystick controller-type mode offers. It has four parameterless setup and
 * restore calls plus CancelError, and three calls that each take one
 * ObservableFunctionJoystickKeyAssignment and return a list of them. It also has a per-function
 * map from inputs to text.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using DryIoc;
using static MultiCameraController.ViewModels.JoystickKeyAssignment.JoystickKeyAssignmentDeviceTypeMode;
namespace MultiCameraController.ViewModels.JoystickKeyAssignment
    {
        // インターフェイス　ジョイスティックキーアサイン 一般設定 コントローラ種別
        public interface IJoystickKeyAssignmentDeviceTypeMode
        {
            void Initialize(); void InitializeAssignments(); void RestoreAssignments(); void RestoreStyle();

            /// <summary>
            /// ObservableFunctionJoystickKeyAssignment is a type of this namespace; the using static
            /// names the shared mode implementation, JoystickKeyAssignmentDeviceTypeMode.
            /// </summary>
            List<ObservableFunctionJoystickKeyAssignment> BeforeUpdate(ObservableFunctionJoystickKeyAssignment assignment);

            List<ObservableFunctionJoystickKeyAssignment> ClearError(ObservableFunctionJoystickKeyAssignment assignment); void CancelError();

            List<ObservableFunctionJoystickKeyAssignment> DeleteKey(ObservableFunctionJoystickKeyAssignment assignment);

            /// <summary>
            /// Keys are JoystickControllerValue members, so a returned map holds at most one text
            /// per input for the given function.
            /// </summary>
            Dictionary<MultiCameraController.Models.States.JoystickControllerValue, string> GetSettingList(MultiCameraController.Models.States.JoystickControllerFunction function);
        }
    }
