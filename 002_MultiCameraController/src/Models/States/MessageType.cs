/*
 * Message kind: Error (0, the default), Warning (1) or Confirm (2).
 */
namespace MultiCameraController.Models.States
    {
        public enum MessageType
        {
            Error,
            Warning,
            Confirm
        }
    }
