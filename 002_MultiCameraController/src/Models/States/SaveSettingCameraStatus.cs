/*
 * AvailableSave is 0, so a default value reads as available.
 */
namespace MultiCameraController.Models.States
    {
        // [保存状態取得]
        public enum SaveSettingCameraStatus
        {
            AvailableSave, Saving, NotAvailableSave, NotSupportSave
        }
    }
