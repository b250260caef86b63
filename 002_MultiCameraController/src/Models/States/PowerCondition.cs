/*
 * Six power conditions; None is 0 and the three Anomary entries come last.
 */
namespace MultiCameraController.Models.States
    {
        public enum PowerCondition
        {
            None, Normal, Abnormal, AnomaryNoLimit, AnomaryLimited, AnomaryStop
        }
    }
