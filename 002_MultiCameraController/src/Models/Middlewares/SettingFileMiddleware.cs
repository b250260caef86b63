/*
 * Intercepts three kinds of store actions and turns file reads and writes into follow-up actions.
 * When an import file is chosen, the action is passed on first, then the file is parsed and an
 * ImportFileLoadedAction carrying the result is dispatched. When export is clicked, the action is
 * passed on, the chosen sections of the resulting state are written as JSON, and an
 * ExportFileWrittenAction with the outcome is dispatched. When an import is ready and its file
 * holds a camera list, the registered cameras are swapped for the imported ones before the ready
 * action is passed on. Read and Write share one set of JSON options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Middleware that reads and writes the settings file of the import and the export (JSON, see
/// SettingFile), and registers the cameras of an imported camera list.
/// </summary>
public class SettingFileMiddleware
{
    /// <summary>
    /// Enums are stored by name, and sections left null are omitted, so an export without a section
    /// has no property for it in the file.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new JsonStringEnumConverter() },
    };

    /// <summary>
    /// The store is captured so the returned dispatcher can read state and dispatch further
    /// actions, which run through the whole middleware chain again.
    /// </summary>
    public Func<Dispatcher, Dispatcher> ReadWriteSettings(IStore<State> store)
    {
        return next => action =>
        {
            switch (action)
            {
                case ImportFileSelectedAction a:
                    // Passed on before reading, so reducers see the selection before the load
                    // result arrives.
                    next(action);
                    // A failed read yields a null File, which ReduceImportConfig turns into a
                    // fresh, empty ImportConfig rather than a Loaded one.
                    store.Dispatch(new ImportFileLoadedAction { File = Read(a.SelectedFilePath) });
                    // The original action is returned instead of the result of next.
                    return a;
                case ExportButtonClickedAction a:
                    next(action);
                    // The state is read after next has run, so the export uses the state as
                    // already reduced for this click.
                    store.Dispatch(new ExportFileWrittenAction { IsSuccess = Write(a, store.GetState().ApplicationState) });
                    return a;
                // The guard reads the file while ImportConfig still holds it and before this
                // action reaches the reducers. Cameras are replaced first, so the camera deletes
                // and connects are dispatched before the sections applied on this action.
                case ImportConfigReadyAction { DoesImportCameraList: true } when store.GetState().ApplicationState.ImportConfig.Entity!.File.CameraList is { } cameras:
                    ReplaceCameras(store, cameras);
                    return next(action);
                default:
                    return next(action);
            }
        };
    }

    /// <summary>
    /// The file's content, or null when it cannot be read or is no settings file.
    /// </summary>
    private static SettingFile? Read(string path)
    {
        try
        {
            // A file whose JSON is the literal null also gives null.
            return JsonSerializer.Deserialize<SettingFile>(File.ReadAllText(path), JsonOptions);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException or ArgumentException or NotSupportedException)
        {
            // Only these exception types are absorbed; any other propagates to the dispatcher.
            return null;
        }
    }

    /// <summary>
    /// Writes the chosen sections; false when the file cannot be written. The key assignment
    /// section has no settings in this program and is not written.
    /// </summary>
    private static bool Write(ExportButtonClickedAction action, ApplicationState state)
    {
        // An unchosen section is set to null, so JsonOptions leaves it out of the written file.
        var file = new SettingFile
        {
            CameraList = action.DoesSaveCameraList ? state.CameraList.Entity : null,
            JoystickKeyAssignment = action.DoesSaveJoystickKeyAssignment
                ? new JoystickKeyAssignmentSetting
                {
                    SelectedDeviceType = state.JoystickKeyAssignmentSelectedDeviceType.Entity,
                    IsButtonCustom = state.JoystickKeyAssignmentIsButtonCustom.Entity,
                    JoystickKeyAssignmentList = state.FunctionJoystickKeyAssignmentList.Entity!,
                    JoystickKeyAssignmentCustomList = state.FunctionJoystickKeyAssignmentCustomList.Entity!,
                }
                : null,
            PTDirection = action.DoesSavePTDirection
                ? new PanTiltDirectionSetting
                {
                    IsButtonPanDirectionForward = state.IsButtonPanDirectionForward.Entity,
                    IsButtonTiltDirectionForward = state.IsButtonTiltDirectionForward.Entity,
                    IsJoystickPanDirectionForward = state.IsJoystickPanDirectionForward.Entity,
                    IsJoystickTiltDirectionForward = state.IsJoystickTiltDirectionForward.Entity,
                    IsJoystickZoomDirectionForward = state.IsJoystickZoomDirectionForward.Entity,
                    IsJoystickPtzSpeedDirectionForward = state.IsJoystickPtzSpeedDirectionForward.Entity,
                }
                : null,
            ApplicationConfig = action.DoesSaveApplicationConfig
                ? new ApplicationConfigSetting
                {
                    IsVisiblePowerCondition = state.IsVisiblePowerCondition.Entity,
                    IsVisibleAudioLevelCondition = state.IsVisibleAudioLevelCondition.Entity,
                }
                : null,
        };
        try
        {
            // An existing file at the path is overwritten.
            File.WriteAllText(action.FilePath, JsonSerializer.Serialize(file, JsonOptions));
            return true;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            return false;
        }
    }

    /// <summary>
    /// The imported camera list replaces the registered cameras: each registered camera is
    /// deleted, then each imported one is connected as the add dialog connects one.
    /// </summary>
    private static void ReplaceCameras(IStore<State> store, List<Camera> cameras)
    {
        // ToList takes a snapshot, so the deletions cover exactly the cameras registered at the
        // start, whatever each dispatched delete does to the state.
        foreach (var registered in store.GetState().ApplicationState.CameraList.Entity!.ToList())
        {
            store.Dispatch(new DeleteCameraButtonClickedAction { MacAddress = registered.MacAddress });
        }

        foreach (var camera in cameras)
        {
            // The imported HostName is used as the connect address and PortNo as the port. One
            // connect is dispatched per imported entry, in file order.
            store.Dispatch(new ConnectButtonClickedAction
            {
                CameraName = camera.CameraName,
                IPv4Address = camera.HostName,
                UserName = camera.UserName,
                Password = camera.Password,
                IsSSL = camera.IsSsl,
                Port = camera.PortNo,
                IsGuest = camera.IsGuest,
            });
        }
    }
}
