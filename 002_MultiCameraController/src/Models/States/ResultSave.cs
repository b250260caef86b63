/*
 * Save result: None (0, the default), Success (1) or Failure (2).
 */
namespace MultiCameraController.Models.States
    {
        public enum ResultSave
        {
            None, Success, Failure
        }
    }
