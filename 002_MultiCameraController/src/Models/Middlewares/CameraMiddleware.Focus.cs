/*
 * Turns focus, custom picture, recording, assign button and wiper actions into commands appended
 * to the caller's list. Most cases target the single controlled camera, and their when clauses
 * leave them unmatched when there is none. One-shot autofocus and record start and stop instead
 * fan out to every controlled, connectable camera. Record start and stop are further filtered by
 * RecordableCameras. Actions that match no case add nothing.
 */
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Commands of the focus, custom picture, recording, assign button and wiper panels. Settings set
/// the camera's member of the same name; commands that are not settings go to a path named after
/// the command (FocusTarget, OneshotAutoFocus, RecordStart, RecordStop, AssignButtonExecute,
/// WiperExecute).
/// </summary>
public partial class CameraMiddleware
{
    partial void FocusCommands(State state, IAction action, List<CameraCommand> commands)
    {
        // Looked up once for every action. A null result leaves the single-camera cases unmatched,
        // so mac is only used when information is non-null.
        var information = SingleControlledInformation(state, out var mac);
        switch (action)
        {
            case FocusDetectFaceaeChangedAction a when information != null:
                commands.Add(new CameraCommand(mac, nameof(CameraInformation.FocusDetectFaceae), a.Mode));
                break;
            case FocusDetectEyeChangedAction a when information != null:
                commands.Add(new CameraCommand(mac, nameof(CameraInformation.FocusDetectEye), a.Mode));
                break;
            case FocusTargetButtonClickedAction a when information != null:
                commands.Add(new CameraCommand(mac, "FocusTarget", a.Value));
                break;
            case AutoFocusLockChangedAction a when information != null:
                commands.Add(new CameraCommand(mac, nameof(CameraInformation.AutoFocusLock), a.Mode));
                break;
            // This case does not depend on information: a command goes to each controlled camera
            // whose state is Connectable, and with none, nothing is sent.
            case OneshotAutoFocusButtonClickedAction:
                commands.AddRange(ControlledCameras(state).Where(c => c.State == CameraState.Connectable)
                    .Select(c => new CameraCommand(c.MacAddress, "OneshotAutoFocus", true)));
                break;
            case CustomPictureChangeAction a when information != null:
                commands.Add(new CameraCommand(mac, "CustomPicture.CurrentCustomPictureValue", a.Value));
                break;
            // If no row's Number equals a.Value, the list is sent unchanged. Unmatched rows are
            // passed through as the same instances.
            case CustomPictureProtectChangeAction a when information != null:
                // The camera's list with the flag of that preset changed.
                var rows = information.CustomPicture.Entity!.CustomPictureList.Select(r => r.Number == a.Value
                    ? new CustomPictureRow { Number = r.Number, Name = r.Name, Protect = a.Mode, CanUseProtect = r.CanUseProtect }
                    : r).ToList();
                commands.Add(new CameraCommand(mac, "CustomPicture.CustomPictureList", rows));
                break;
            // Recording goes to every recordable camera, not only the single controlled one, so
            // several cameras start or stop together.
            case StartRecordAction:
                commands.AddRange(RecordableCameras(state).Select(m => new CameraCommand(m, "RecordStart", true)));
                break;
            case StopRecordAction:
                commands.AddRange(RecordableCameras(state).Select(m => new CameraCommand(m, "RecordStop", true)));
                break;
            case RecordingCommandChangedAction a when information != null:
                commands.Add(new CameraCommand(mac, nameof(CameraInformation.RecordingCommand), a.Mode));
                break;
            case AssignButtonClickedAction a when information != null:
                commands.Add(new CameraCommand(mac, "AssignButtonExecute", a.Number));
                break;
            case WiperExecutedAction when information != null:
                commands.Add(new CameraCommand(mac, "WiperExecute", true));
                break;
        }
    }

    /// <summary>
    /// The controlled, connectable cameras that can record: they report recording usable and both
    /// recording states, as the recording panel requires.
    /// </summary>
    private static IEnumerable<string> RecordableCameras(State state)
    {
        // A camera missing from the information table is skipped. For example, controlled
        // connectable cameras A (RecStateList On and Off) and B (only Off), both reporting
        // recording usable, yield just A's address.
        return ControlledCameras(state)
            .Where(c => c.State == CameraState.Connectable)
            .Select(c => c.MacAddress)
            .Where(m => state.InformationState.CameraInformationTable.TryGetValue(m, out var info)
                && info.CanUseMediaRecording.Entity
                && info.MediaRecording.Entity!.RecStateList.Contains(RecState.On)
                && info.MediaRecording.Entity.RecStateList.Contains(RecState.Off));
    }
}
