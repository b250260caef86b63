/*
 * Button set for a message: Ok (0, the default) or OkCancel (1).
 */
namespace MultiCameraController.Models.States
    {
        public enum MessageButtonType
        {
            Ok,
            OkCancel
        }
    }
