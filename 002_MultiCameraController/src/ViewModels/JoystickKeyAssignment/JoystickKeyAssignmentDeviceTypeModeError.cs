/*
 * Tracks one key-assignment conflict among the joystick rows and resolves it in one of three ways.
 * Check collects the rows holding the key it is given and decides whether the clash is a plain
 * duplicate or involves the POV hat, which one camera-target or focus-target pair may share. It
 * stores the rows involved in private fields and marks them through SetError. Clear keeps the new
 * key and empties the other side, Cancel restores the previous key, and DeleteKey empties the new
 * key. All three act only while IsError is true and read the rows Check stored.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MultiCameraController.Models.States;
using MultiCameraController.Properties;

namespace MultiCameraController.ViewModels.JoystickKeyAssignment
{
    /// <summary>
    /// エラー状態を一時的に管理するクラス。
    /// </summary>
    public class JoystickKeyAssignmentDeviceTypeModeError
    {
        /// <summary>
        /// The camera-target functions, which Check treats as one pair on the POV key.
        /// </summary>
        private static readonly List<JoystickControllerFunction> _functionPovCameraTarget = new()
        {
            JoystickControllerFunction.PovPrevious, JoystickControllerFunction.PovNext
        };
        /// <summary>
        /// The focus-target functions, the second pair that may hold POV.
        /// </summary>
        private static readonly List<JoystickControllerFunction> _functionPovFocusTarget = new()
        {
            JoystickControllerFunction.FocusTargetLeft, JoystickControllerFunction.FocusTargetRight
        };

        /// <summary>
        /// The POV pairs of the current conflict, built by Check only for the kinds that involve
        /// them.
        /// </summary>
        private AssignmentPair? _cameraPovPair;
        private AssignmentPair? _focusPovPair;

        /// <summary>
        /// For a plain duplicate these are the edited row and the row it clashes with. For a POV
        /// cancel, only _otherAssignment is set: the clashing row outside the pair.
        /// </summary>
        private ObservableFunctionJoystickKeyAssignment? _changeAssignment;
        private ObservableFunctionJoystickKeyAssignment? _otherAssignment;

        /// <summary>
        /// The kind of conflict Check found; SetError, Clear, Cancel and DeleteKey all branch on
        /// it.
        /// </summary>
        private PovErrorKind _povErrorKind = PovErrorKind.None;
        /// <summary>
        /// Set to true by a Check that finds a conflict and reset by Clear, Cancel or DeleteKey,
        /// which return at once while it is false.
        /// </summary>
        public bool IsError { get; set; } = false;

        /// <summary>
        /// Forgets the error flag and the stored rows.
        /// </summary>
        public void Initialize()
        {
            IsError = false;
            _cameraPovPair = null;
            _focusPovPair = null;
            _changeAssignment = null;
            _otherAssignment = null;
        }

        /// <summary>
        /// エラーをチェック
        /// </summary>
        /// <param name="changeKey"></param>
        /// <param name="assignments"></param>
        public void Check(JoystickControllerValue changeKey, ObservableCollection<ObservableFunctionJoystickKeyAssignment> assignments)
        {
            // The rows now holding changeKey, including the edited row itself.
            List<ObservableFunctionJoystickKeyAssignment> sameKeyAssignments = assignments.Where((a) => a.Key == changeKey).ToList();
            // There is no conflict when the key is unique, when POV is held by at most two rows
            // (one pair), or when the key is None, which any number of rows may share. For
            // example, POV on PovPrevious and PovNext gives a count of 2 and passes, but adding
            // FocusTargetLeft makes 3 and fails.
            if (sameKeyAssignments.Count <= 1
                || (changeKey == JoystickControllerValue.POV && sameKeyAssignments.Count <= 2)
                || changeKey == JoystickControllerValue.None)
            {
                IsError = false;
                return;
            }

            //POV
            IsError = true;
            // More than two rows on POV means both pairs claim the hat.
            if (changeKey == JoystickControllerValue.POV)
            {
                _povErrorKind = PovErrorKind.CameraTargetFocusTargetSamePov;
            }
            else
            {
                // For any other key, this checks whether one of the clashing rows was moved off
                // POV, since such a row belonged to a pair whose partner must also be handled. The
                // camera pair is tested first, so it wins if both match.
                bool isCameraTargetCancelPov = sameKeyAssignments.Any((a) => a.PreviousKey == JoystickControllerValue.POV && _functionPovCameraTarget.Contains(a.Function));
                bool isFocusTargetCancelPov = sameKeyAssignments.Any((a) => a.PreviousKey == JoystickControllerValue.POV && _functionPovFocusTarget.Contains(a.Function));
                if (isCameraTargetCancelPov)
                {
                    _povErrorKind = PovErrorKind.CameraTargetCancelPov;
                }
                else if (isFocusTargetCancelPov)
                {
                    _povErrorKind = PovErrorKind.FocusTargetCancelPov;
                }
                else
                {
                    // A plain duplicate of an ordinary key.
                    _povErrorKind = PovErrorKind.None;
                }
            }

            switch (_povErrorKind)
            {
                case PovErrorKind.CameraTargetFocusTargetSamePov:
                    // First throws if a function has no row, so here and below the collection must
                    // contain each pair function.
                    _cameraPovPair = new()
                    {
                        Main = assignments.Where(a => a.Function == JoystickControllerFunction.PovPrevious).First(),
                        Sub = assignments.Where(a => a.Function == JoystickControllerFunction.PovNext).First()
                    };
                    _focusPovPair = new()
                    {
                        Main = assignments.Where(a => a.Function == JoystickControllerFunction.FocusTargetLeft).First(),
                        Sub = assignments.Where(a => a.Function == JoystickControllerFunction.FocusTargetRight).First(),
                    };
                    _changeAssignment = null;
                    _otherAssignment = null;
                    break;
                case PovErrorKind.CameraTargetCancelPov:
                    _cameraPovPair = new()
                    {
                        Main = assignments.Where(a => a.Function == JoystickControllerFunction.PovPrevious).First(),
                        Sub = assignments.Where(a => a.Function == JoystickControllerFunction.PovNext).First()
                    };
                    _changeAssignment = null;
                    // The clashing row that is not a camera-target function.
                    _otherAssignment = sameKeyAssignments.Where(a => !_functionPovCameraTarget.Contains(a.Function)).First();
                    break;
                case PovErrorKind.FocusTargetCancelPov:
                    _focusPovPair = new()
                    {
                        Main = assignments.Where(a => a.Function == JoystickControllerFunction.FocusTargetLeft).First(),
                        Sub = assignments.Where(a => a.Function == JoystickControllerFunction.FocusTargetRight).First(),
                    };
                    _changeAssignment = null;
                    _otherAssignment = sameKeyAssignments.Where(a => !_functionPovFocusTarget.Contains(a.Function)).First();
                    break;
                default:
                    // First throws unless the clashing rows include at least one changed and one
                    // unchanged row; with several of either, the first in collection order is
                    // used.
                    _changeAssignment = sameKeyAssignments.Where(a => a.IsChanged).First();
                    _otherAssignment = sameKeyAssignments.Where(a => !a.IsChanged).First();
                    break;
            }
            // SetError then marks the rows chosen above.
            SetError();
        }

        /// <summary>
        /// 文脈に対応した、エラーを解除をする
        /// </summary>
        /// <param name="assignment"></param>
        /// <returns></returns>
        public List<ObservableFunctionJoystickKeyAssignment> Clear(ObservableFunctionJoystickKeyAssignment assignment)
        {
            // Resolves the conflict in favour of the new key: the edited side keeps it and copies
            // it into PreviousKey, and the other side is set to None. The returned list holds the
            // rows touched here.
            List<ObservableFunctionJoystickKeyAssignment> restoreList = new();
            if (!IsError)
            {
                return restoreList;
            }

            switch (_povErrorKind)
            {
                case PovErrorKind.CameraTargetFocusTargetSamePov:
                    AssignmentPair changedPair, otherPair;
                    // The camera Main's IsChanged decides which pair is the newcomer. The other
                    // pair loses POV on both rows and gets its Sub unlocked.
                    if (_cameraPovPair!.Main.IsChanged)
                    {
                        changedPair = _cameraPovPair!;
                        otherPair = _focusPovPair!;
                    }
                    else
                    {
                        changedPair = _focusPovPair!;
                        otherPair = _cameraPovPair!;
                    }
                    changedPair.Main.PreviousKey = changedPair.Main.Key;
                    changedPair.Sub.PreviousKey = changedPair.Sub.Key;
                    otherPair.Main.Key = JoystickControllerValue.None;
                    otherPair.Sub.Key = JoystickControllerValue.None;
                    otherPair.Main.PreviousKey = otherPair.Main.Key;
                    otherPair.Sub.PreviousKey = otherPair.Sub.Key;
                    changedPair.Main.IsError = false;
                    otherPair.Main.IsError = false;
                    otherPair.Sub.IsEditable = true;
                    restoreList.Add(changedPair.Main);
                    restoreList.Add(changedPair.Sub);
                    restoreList.Add(otherPair.Main);
                    restoreList.Add(otherPair.Sub);
                    break;
                // The camera pair keeps its state, with Main on the new key and Sub emptied by
                // SetError, and the row outside the pair gives up the key.
                case PovErrorKind.CameraTargetCancelPov:
                    AssignmentPair cameraPair = _cameraPovPair!;
                    ObservableFunctionJoystickKeyAssignment cameraPairConflict = _otherAssignment!;
                    cameraPair.Main.PreviousKey = cameraPair.Main.Key;
                    cameraPair.Sub.PreviousKey = cameraPair.Sub.Key;
                    cameraPairConflict.Key = JoystickControllerValue.None;
                    cameraPairConflict.PreviousKey = cameraPairConflict.Key;
                    cameraPair.Main.IsError = false;
                    cameraPairConflict.IsError = false;
                    restoreList.Add(cameraPair.Main);
                    restoreList.Add(cameraPair.Sub);
                    restoreList.Add(cameraPairConflict);
                    break;
                // The same as above for the focus pair.
                case PovErrorKind.FocusTargetCancelPov:
                    AssignmentPair focusPair = _focusPovPair!;
                    ObservableFunctionJoystickKeyAssignment focusPairConflict = _otherAssignment!;
                    focusPair.Main.PreviousKey = focusPair.Main.Key;
                    focusPair.Sub.PreviousKey = focusPair.Sub.Key;
                    focusPairConflict.Key = JoystickControllerValue.None;
                    focusPairConflict.PreviousKey = focusPairConflict.Key;
                    focusPair.Main.IsError = false;
                    focusPairConflict.IsError = false;
                    restoreList.Add(focusPair.Main);
                    restoreList.Add(focusPair.Sub);
                    restoreList.Add(focusPairConflict);
                    break;
                default:
                    ObservableFunctionJoystickKeyAssignment? changeAssignment = _changeAssignment;
                    ObservableFunctionJoystickKeyAssignment? otherAssignment = _otherAssignment;
                    // When called for the edited row while it had focus last, nothing is
                    // overwritten. If its key now differs from the other row's, both errors clear;
                    // if not, the list is empty and the error stays. For example, row A set to key
                    // K1 clashes with row B; after A is changed to K2, both keep their keys.
                    if (assignment.Function == _changeAssignment!.Function && assignment.IsLastFocus)
                    {
                        //サンプル機能とキーを割り当てた機能が同じで、当該機能から離れたときは、エラー解除。
                        if (_changeAssignment.Key != _otherAssignment!.Key)
                        {
                            changeAssignment.IsError = false;
                            otherAssignment.IsError = false;
                            restoreList.Add(changeAssignment);
                            restoreList.Add(otherAssignment);

                            IsError = false;
                        }
                        return restoreList;
                    }
                    // Otherwise the edited row keeps the key and the other row is emptied, and
                    // each is committed by copying Key into PreviousKey.
                    changeAssignment.PreviousKey = changeAssignment.Key;
                    otherAssignment.Key = JoystickControllerValue.None;
                    otherAssignment.PreviousKey = otherAssignment.Key;
                    changeAssignment.IsError = false;
                    otherAssignment.IsError = false;
                    restoreList.Add(changeAssignment);
                    restoreList.Add(otherAssignment);
                    break;
            }
            IsError = false;
            return restoreList;
        }
        /// <summary>
        /// エラーキャンセル操作
        /// </summary>
        public void Cancel()
        {
            // Undoes the edit that caused the conflict by copying PreviousKey back into Key on the
            // edited side. The row it clashed with keeps its key, and only error marks and locks
            // are reset.
            if (!IsError)
            {
                return;
            }

            switch (_povErrorKind)
            {
                case PovErrorKind.CameraTargetFocusTargetSamePov:
                    AssignmentPair changedPair, otherPair;
                    if (_cameraPovPair!.Main.IsChanged)
                    {
                        changedPair = _cameraPovPair!;
                        otherPair = _focusPovPair!;
                    }
                    else
                    {
                        changedPair = _focusPovPair!;
                        otherPair = _cameraPovPair!;
                    }
                    // Both rows of the newcomer pair go back to their previous keys, and its Sub
                    // is unlocked.
                    changedPair.Main.Key = changedPair.Main.PreviousKey;
                    changedPair.Sub.Key = changedPair.Sub.PreviousKey;
                    changedPair.Main.IsError = false;
                    otherPair.Main.IsError = false;
                    changedPair.Sub.IsEditable = true;
                    break;
                case PovErrorKind.CameraTargetCancelPov:
                    AssignmentPair cameraPair = _cameraPovPair!;
                    ObservableFunctionJoystickKeyAssignment cameraPairConflict = _otherAssignment!;
                    // Main and Sub return to their previous keys, undoing both the move off POV
                    // and the Sub that SetError cleared; the Sub is locked again.
                    cameraPair.Main.Key = cameraPair.Main.PreviousKey;
                    cameraPair.Sub.Key = cameraPair.Sub.PreviousKey;
                    cameraPair.Main.IsError = false;
                    cameraPairConflict.IsError = false;
                    cameraPair.Sub.IsEditable = false;
                    break;
                case PovErrorKind.FocusTargetCancelPov:
                    AssignmentPair focusPair = _focusPovPair!;
                    ObservableFunctionJoystickKeyAssignment focusPairConflict = _otherAssignment!;
                    focusPair.Main.Key = focusPair.Main.PreviousKey;
                    focusPair.Sub.Key = focusPair.Sub.PreviousKey;
                    focusPair.Main.IsError = false;
                    focusPairConflict.IsError = false;
                    focusPair.Sub.IsEditable = false;
                    break;
                default:
                    ObservableFunctionJoystickKeyAssignment? changeAssignment = _changeAssignment;
                    ObservableFunctionJoystickKeyAssignment? otherAssignment = _otherAssignment;
                    // Only the edited row is rolled back; the other row's key is left as it is.
                    changeAssignment!.Key = changeAssignment.PreviousKey;
                    changeAssignment.IsError = false;
                    otherAssignment!.IsError = false;
                    break;
            }
            IsError = false;
        }
        /// <summary>
        /// Resolves the conflict by removing the new key: the edited side is set to None and
        /// committed, and the other side keeps its key. In the duplicate and both-on-POV cases, a
        /// row is returned only if its PreviousKey was not already None. The POV-cancel cases
        /// return both pair rows.
        /// </summary>
        public List<ObservableFunctionJoystickKeyAssignment> DeleteKey(ObservableFunctionJoystickKeyAssignment assignment)
        {
            //リストアしなくてはならないものを求める
            List<ObservableFunctionJoystickKeyAssignment> restoreList = new();
            if (!IsError)
            {
                return restoreList;
            }

            switch (_povErrorKind)
            {
                case PovErrorKind.CameraTargetFocusTargetSamePov:
                    AssignmentPair changedPair, otherPair;
                    if (_cameraPovPair!.Main.IsChanged)
                    {
                        changedPair = _cameraPovPair!;
                        otherPair = _focusPovPair!;
                    }
                    else
                    {
                        changedPair = _focusPovPair!;
                        otherPair = _cameraPovPair!;
                    }
                    // Read before the wipe below, which overwrites PreviousKey with None.
                    bool isMainExist = changedPair.Main.PreviousKey != JoystickControllerValue.None;
                    bool isSubExist = changedPair.Sub.PreviousKey != JoystickControllerValue.None;
                    changedPair.Main.Key = JoystickControllerValue.None;
                    changedPair.Sub.Key = JoystickControllerValue.None;
                    changedPair.Main.PreviousKey = changedPair.Main.Key;
                    changedPair.Sub.PreviousKey = changedPair.Sub.Key;
                    changedPair.Main.IsError = false;
                    otherPair.Main.IsError = false;
                    changedPair.Sub.IsEditable = true;
                    if (isMainExist)
                    {
                        restoreList.Add(changedPair.Main);
                    }
                    if (isSubExist)
                    {
                        restoreList.Add(changedPair.Sub);
                    }
                    break;
                case PovErrorKind.CameraTargetCancelPov:
                    AssignmentPair cameraPair = _cameraPovPair!;
                    ObservableFunctionJoystickKeyAssignment cameraPairConflict = _otherAssignment!;
                    // The whole camera pair is emptied, dropping POV from both rows, while the
                    // clashing row keeps the key.
                    cameraPair.Main.Key = JoystickControllerValue.None;
                    cameraPair.Sub.Key = JoystickControllerValue.None;
                    cameraPair.Main.PreviousKey = cameraPair.Main.Key;
                    cameraPair.Sub.PreviousKey = cameraPair.Sub.Key;
                    cameraPair.Main.IsError = false;
                    cameraPairConflict.IsError = false;
                    cameraPair.Sub.IsEditable = true;
                    restoreList.Add(cameraPair.Main);
                    restoreList.Add(cameraPair.Sub);
                    break;
                case PovErrorKind.FocusTargetCancelPov:
                    AssignmentPair focusPair = _focusPovPair!;
                    ObservableFunctionJoystickKeyAssignment focusPairConflict = _otherAssignment!;
                    focusPair.Main.Key = JoystickControllerValue.None;
                    focusPair.Sub.Key = JoystickControllerValue.None;
                    focusPair.Main.PreviousKey = focusPair.Main.Key;
                    focusPair.Sub.PreviousKey = focusPair.Sub.Key;
                    focusPair.Main.IsError = false;
                    focusPairConflict.IsError = false;
                    focusPair.Sub.IsEditable = true;
                    restoreList.Add(focusPair.Main);
                    restoreList.Add(focusPair.Sub);
                    break;
                default:
                    ObservableFunctionJoystickKeyAssignment? changeAssignment = _changeAssignment;
                    ObservableFunctionJoystickKeyAssignment? otherAssignment = _otherAssignment;
                    // For example, a row that had no key and was set to a taken key ends at None
                    // with nothing to report, so it is not returned.
                    bool isExist = changeAssignment!.PreviousKey != JoystickControllerValue.None;
                    changeAssignment.Key = JoystickControllerValue.None;
                    changeAssignment.PreviousKey = changeAssignment.Key;
                    changeAssignment.IsError = false;
                    otherAssignment!.IsError = false;
                    if (isExist)
                    {
                        restoreList.Add(changeAssignment);
                    }
                    break;
            }
            IsError = false;
            return restoreList;
        }

        /// <summary>
        /// Writes the conflict found by Check onto the rows: error marks, which rows can be edited,
        /// forced keys, and a Guidance text built from Resources.err_keyIsAssigned and the other
        /// row's FunctionText.
        /// </summary>
        private void SetError()
        {
            switch (_povErrorKind)
            {
                case PovErrorKind.CameraTargetFocusTargetSamePov:
                    // If the camera Main held POV before, the focus pair is the newcomer and both
                    // its rows move to POV; otherwise the camera pair does. Only the Mains are
                    // marked and editable, while the Subs are locked and follow their Main.
                    if (_cameraPovPair!.Main.PreviousKey == JoystickControllerValue.POV)
                    {
                        _focusPovPair!.Main.Key = JoystickControllerValue.POV;
                        _focusPovPair!.Sub.Key = JoystickControllerValue.POV;
                    }
                    else
                    {
                        _cameraPovPair!.Main.Key = JoystickControllerValue.POV;
                        _cameraPovPair!.Sub.Key = JoystickControllerValue.POV;
                    }
                    _cameraPovPair!.Main.IsError = true;
                    _focusPovPair!.Main.IsError = true;

                    _cameraPovPair!.Main.IsEditable = true;
                    _focusPovPair!.Main.IsEditable = true;
                    _cameraPovPair!.Sub.IsEditable = false;
                    _focusPovPair!.Sub.IsEditable = false;
                    ObservableFunctionJoystickKeyAssignment changedMain;
                    ObservableFunctionJoystickKeyAssignment otherMain;
                    // The guidance goes on the Main whose pair was edited and names the other
                    // pair's Main.
                    if (_cameraPovPair!.Main.IsChanged)
                    {
                        changedMain = _cameraPovPair!.Main;
                        otherMain = _focusPovPair!.Main;
                    }
                    else
                    {
                        changedMain = _focusPovPair!.Main;
                        otherMain = _cameraPovPair!.Main;
                    }
                    changedMain.Guidance = string.Format(Resources.err_keyIsAssigned, otherMain.FunctionText);
                    break;
                case PovErrorKind.CameraTargetCancelPov:
                    // Main has left POV, so its Sub loses the hat too and is unlocked for a new
                    // key; Main and the clashing row are marked.
                    _cameraPovPair!.Sub.Key = JoystickControllerValue.None;
                    _cameraPovPair!.Main.IsError = true;
                    _otherAssignment!.IsError = true;

                    _cameraPovPair!.Sub.IsEditable = true;
                    _cameraPovPair!.Main.Guidance = string.Format(Resources.err_keyIsAssigned, _otherAssignment.FunctionText);
                    break;
                case PovErrorKind.FocusTargetCancelPov:
                    _focusPovPair!.Sub.Key = JoystickControllerValue.None;
                    _focusPovPair!.Main.IsError = true;
                    _otherAssignment!.IsError = true;

                    _focusPovPair!.Sub.IsEditable = true;
                    _focusPovPair!.Main.Guidance = string.Format(Resources.err_keyIsAssigned, _otherAssignment.FunctionText);
                    break;
                default:
                    // For a plain duplicate, both rows are marked and the edited row names the
                    // function that also uses the key.
                    _changeAssignment!.IsError = true;
                    _otherAssignment!.IsError = true;
                    _changeAssignment.Guidance = string.Format(Resources.err_keyIsAssigned, _otherAssignment.FunctionText);

                    break;
            }

            return;
        }

        /// <summary>
        /// POVエラーの種類
        /// </summary>
        private enum PovErrorKind
        {
            /// <summary>
            /// A plain duplicate of an ordinary key.
            /// </summary>
            None,
            /// <summary>
            /// A camera-target row was moved from POV onto a key another row uses.
            /// </summary>
            CameraTargetCancelPov,
            FocusTargetCancelPov,
            /// <summary>
            /// More than two rows on POV, so both pairs claim the hat.
            /// </summary>
            CameraTargetFocusTargetSamePov,
        }

        /// <summary>
        /// Two rows of one POV pair. Main is PovPrevious or FocusTargetLeft and carries the error
        /// and guidance. Sub is PovNext or FocusTargetRight.
        /// </summary>
        private class AssignmentPair
        {
            public ObservableFunctionJoystickKeyAssignment Main { get; set; } = null!;
            public ObservableFunctionJoystickKeyAssignment Sub { get; set; } = null!;
        }
    }
}
