using System.Collections.Generic;
using System.Windows.Documents;
using DryIoc;
using static MultiCameraController.ViewModels.JoystickKeyAssignment.JoystickKeyAssignmentDeviceTypeModeBase;
namespace MultiCameraController.ViewModels.JoystickKeyAssignment
    {
        // インターフェイス　ジョイスティックキーアサイン 一般設定 コントローラ種別
        public interface IJoystickKeyAssignmentDeviceTypeMode
        {
            void Initialize(); void InitializeAssignments(); void RestoreAssignments(); void RestoreStyle();

            /// <summary>
            /// ObservableFunctionJoystickKeyAssignment is a nested type brought into scope by the
            /// using static of JoystickKeyAssignmentDeviceTypeModeBase.
            /// </summary>
            List<ObservableFunctionJoystickKeyAssignment> BeforeUpdate(ObservableFunctionJoystickKeyAssignment assignment);

            List<ObservableFunctionJoystickKeyAssignment> ClearError(ObservableFunctionJoystickKeyAssignment assignment); void CancelError();

            List<ObservableFunctionJoystickKeyAssignment> DeleteKey(ObservableFunctionJoystickKeyAssignment assignment);

            /// <summary>
            /// Dictionary keys are unique, so each JoystickControllerValue appears at most once in
            /// the result.
            /// </summary>
            Dictionary<MultiCameraController.Models.States.JoystickControllerValue, string> GetSettingList(MultiCameraController.Models.States.JoystickControllerFunction f);
        }
    }
