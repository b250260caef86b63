/*
 * Reducers for the control settings window. Each joystick key assignment slice changes on its own
 * UI action, or on an ImportConfigReadyAction whose matching section was chosen. In that case the
 * value comes from the file held in the ImportConfig of the state the reducer is given. An import
 * goes from Loaded, when the file is read, to Ready, on the dialog's button, to Done, on the ready
 * action. The loaded file is kept at every step, so it is still available while the chosen
 * sections are applied. Save results are marked in place on the information table built by
 * ReduceInformationState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// The control settings window's part: joystick key assignment, pan/tilt directions, in-video
/// icons, the import and export of these settings, and the cameras' settings save results.
/// </summary>
public sealed partial class Reducer
{
    private static DetectChanged<bool> ReduceControlSettingWindowOpening(DetectChanged<bool> current, IAction action)
    {
        // The closing and the closed actions both mark the window as not opening.
        return action switch
        {
            ControlSettingWindowOpeningAction => current.Changed(true),
            ControlSettingWindowClosingAction or ControlSetingWindowClosedAction => current.Changed(false),
            _ => current.Unchanged(),
        };
    }

    private static DetectChanged<JoystickKeyAssignmentDeviceType> ReduceJoystickKeyAssignmentSelectedDeviceType(ApplicationState state, IAction action)
    {
        var current = state.JoystickKeyAssignmentSelectedDeviceType;
        // The UI action is checked before the import, so a device-type change always takes its
        // value from the action.
        return action switch
        {
            JoystickKeyAssignmentDeviceTypeChangedAction a => current.Changed(a.SelectedDeviceType),
            _ when ImportedJoystickKeyAssignment(state, action) is JoystickKeyAssignmentSetting imported => current.Changed(imported.SelectedDeviceType),
            _ => current.Unchanged(),
        };
    }

    private static DetectChanged<bool> ReduceJoystickKeyAssignmentIsButtonCustom(ApplicationState state, IAction action)
    {
        var current = state.JoystickKeyAssignmentIsButtonCustom;
        return action switch
        {
            JoystickKeyAssignmentDeviceTypeChangedAction a => current.Changed(a.IsCustom),
            JoystickKeyAssignmentCustomChangedAction a => current.Changed(a.IsCustom),
            _ when ImportedJoystickKeyAssignment(state, action) is JoystickKeyAssignmentSetting imported => current.Changed(imported.IsButtonCustom),
            _ => current.Unchanged(),
        };
    }

    private static DetectChanged<List<FunctionJoystickKeyAssignment>> ReduceFunctionJoystickKeyAssignmentList(ApplicationState state, IAction action)
    {
        var current = state.FunctionJoystickKeyAssignmentList;
        // An edit replaces one function's entry. A device-type change, a custom toggle or an
        // initialize replaces the whole list with the one the action carries.
        return action switch
        {
            JoystickKeyAssignmentChangedAction a => current.Changed(WithAssignment(current.Entity!, a.Assignment)),
            JoystickKeyAssignmentDeviceTypeChangedAction a => current.Changed(a.JoystickKeyAssignmentList),
            JoystickKeyAssignmentCustomChangedAction a => current.Changed(a.JoystickKeyAssignmentList),
            JoystickKeyAssignmentInitializeAction a => current.Changed(a.JoystickKeyAssignmentList),
            _ when ImportedJoystickKeyAssignment(state, action) is JoystickKeyAssignmentSetting imported => current.Changed(imported.JoystickKeyAssignmentList),
            _ => current.Unchanged(),
        };
    }

    /// <summary>
    /// A custom change (an edited row, or a reset while custom is on) also becomes the device
    /// type's custom assignment.
    /// </summary>
    private static DetectChanged<List<FunctionJoystickKeyAssignmentCustom>> ReduceFunctionJoystickKeyAssignmentCustomList(ApplicationState state, IAction action)
    {
        var current = state.FunctionJoystickKeyAssignmentCustomList;
        // Only the entry for the given device type is rebuilt, and the others are kept as they
        // are. If no entry has that type, the content stays the same but the result is still a new
        // list marked changed.
        List<FunctionJoystickKeyAssignmentCustom> WithCustom(JoystickKeyAssignmentDeviceType deviceType, Func<List<FunctionJoystickKeyAssignment>, List<FunctionJoystickKeyAssignment>> change)
        {
            return current.Entity!
                .Select(c => c.DeviceType == deviceType ? new FunctionJoystickKeyAssignmentCustom { DeviceType = deviceType, JoystickKeyAssignmentList = change(c.JoystickKeyAssignmentList) } : c)
                .ToList();
        }

        // Edits and resets made while custom is off leave the custom lists alone.
        return action switch
        {
            JoystickKeyAssignmentChangedAction { IsCustom: true } a => current.Changed(WithCustom(a.SelectedDeviceType, list => WithAssignment(list, a.Assignment))),
            JoystickKeyAssignmentInitializeAction { IsCustom: true } a => current.Changed(WithCustom(a.SelectedDeviceType, _ => a.JoystickKeyAssignmentList)),
            _ when ImportedJoystickKeyAssignment(state, action) is JoystickKeyAssignmentSetting imported => current.Changed(imported.JoystickKeyAssignmentCustomList),
            _ => current.Unchanged(),
        };
    }

    private static List<FunctionJoystickKeyAssignment> WithAssignment(List<FunctionJoystickKeyAssignment> list, FunctionJoystickKeyAssignment assignment)
    {
        // Entries are matched by Function. Every match is replaced, and with no match the list
        // keeps its content.
        return list.Select(f => f.Function == assignment.Function ? assignment : f).ToList();
    }

    /// <summary>
    /// A flag set by its own action, or by an import of the section holding it.
    /// </summary>
    private static DetectChanged<bool> ReduceFlag(DetectChanged<bool> current, bool? value)
    {
        // A null value means neither the flag's action nor an import applies, so the flag stays
        // unchanged.
        return value.HasValue ? current.Changed(value.Value) : current.Unchanged();
    }

    private static JoystickKeyAssignmentSetting? ImportedJoystickKeyAssignment(ApplicationState state, IAction action)
    {
        // Null when the action is not a ready import, when the section was not chosen, or when the
        // file lacks it. The callers' pattern then fails and they fall through to Unchanged.
        return action is ImportConfigReadyAction { DoesImportJoystickKeyAssignment: true } ? state.ImportConfig.Entity!.File.JoystickKeyAssignment : null;
    }

    private static PanTiltDirectionSetting? ImportedPTDirection(ApplicationState state, IAction action)
    {
        return action is ImportConfigReadyAction { DoesImportPTDirection: true } ? state.ImportConfig.Entity!.File.PTDirection : null;
    }

    private static ApplicationConfigSetting? ImportedApplicationConfig(ApplicationState state, IAction action)
    {
        return action is ImportConfigReadyAction { DoesImportApplicationConfig: true } ? state.ImportConfig.Entity!.File.ApplicationConfig : null;
    }

    /// <summary>
    /// A read file is Loaded with the sections it holds (an unreadable one starts over); the
    /// import dialog's button makes it Ready, and applying the chosen sections makes it Done.
    /// </summary>
    private static DetectChanged<ImportConfig> ReduceImportConfig(DetectChanged<ImportConfig> current, IAction action)
    {
        // Copies every flag and the file, so that only the status moves.
        ImportConfig WithStatus(ImportStatus status)
        {
            var config = current.Entity!;
            return new ImportConfig
            {
                Status = status,
                ExistCameraList = config.ExistCameraList,
                ExistKeyAssignment = config.ExistKeyAssignment,
                ExistJoystickKeyAssignment = config.ExistJoystickKeyAssignment,
                ExistPTDirection = config.ExistPTDirection,
                ExistApplicationConfig = config.ExistApplicationConfig,
                File = config.File,
            };
        }

        // The first case needs a non-null File. A null one, from a failed read, matches the second
        // case and resets to a default ImportConfig.
        return action switch
        {
            ImportFileLoadedAction { File: SettingFile file } => current.Changed(new ImportConfig
            {
                Status = ImportStatus.Loaded,
                ExistCameraList = file.CameraList != null,
                ExistJoystickKeyAssignment = file.JoystickKeyAssignment != null,
                ExistPTDirection = file.PTDirection != null,
                ExistApplicationConfig = file.ApplicationConfig != null,
                File = file,
            }),
            ImportFileLoadedAction => current.Changed(new ImportConfig()),
            ImportButtonClickedAction => current.Changed(WithStatus(ImportStatus.Ready)),
            ImportConfigReadyAction => current.Changed(WithStatus(ImportStatus.Done)),
            _ => current.Unchanged(),
        };
    }

    /// <summary>
    /// A camera that did not answer its save request is shown as failed; the result a camera
    /// answered is shown even when it repeats the last one.
    /// </summary>
    private static void ReduceSaveSettingResult(Dictionary<string, CameraInformation> table, IAction action)
    {
        // The changed CameraInformation is the one in the table just built by
        // ReduceInformationState. That reducer calls this method after merging, so the mark set
        // here is not overwritten by the merge.
        if (action is SaveSettingFailedAction a && table.TryGetValue(a.MacAddress, out var information))
        {
            information.CurrentResultSave = information.CurrentResultSave.Changed(ResultSave.Failure);
        }

        if (action is CameraInformationReceivedAction { IsSaveAnswer: true } r && table.TryGetValue(r.MacAddress, out var answered))
        {
            // Marking the result changed with its own value lets the panels show it again even
            // when it equals the previous result.
            answered.CurrentResultSave = answered.CurrentResultSave.Changed(answered.CurrentResultSave.Entity);
        }
    }
}
