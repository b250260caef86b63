/*
 * Target step direction: Prev is 0 and the default, Next is 1.
 */
using static System.Net.Mime.MediaTypeNames;
namespace MultiCameraController.Models.States
    {
        public enum FocusTargetAction
        {
            Prev,
            Next
        }
    }
