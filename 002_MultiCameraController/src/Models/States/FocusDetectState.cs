/*
 * Seven detection modes; Off is 0, and each subject has an Only form and a Catch form.
 */
namespace MultiCameraController.Models.States
    {
        // [フォーカス検出状態]
        public enum FocusDetectState
        {
            Off, FaceOnly, FaceCatch, PeopleOnly, PeopleCatch, AnimalsOnly, AnimalsCatch
        }
    }
