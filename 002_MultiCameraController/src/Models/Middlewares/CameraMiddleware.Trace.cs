/*
 * Turns trace and loop actions into camera commands, which Commands collects after the action has
 * reached the store, so the state read here already reflects it. Send then delivers each camera's
 * commands in list order. Loop start and stop go only to a single controlled camera, and the auto
 * loop link opens a browser instead of adding a command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// The trace and auto loop commands.
/// </summary>
public partial class CameraMiddleware
{
    /// <summary>
    /// The path of a camera's auto loop settings page.
    /// </summary>
    private const string AutoLoopSettingPage = "/autoloop/setting";

    partial void TraceCommands(State state, IAction action, List<CameraCommand> commands)
    {
        switch (action)
        {
            case PrepareTraceClickedAction a:
                // Every camera keyed in the action's trace table is asked to prepare the same
                // trace number.
                commands.AddRange(a.TraceInfo.Keys.Select(mac => new CameraCommand(mac, "PrepareTrace", a.Number)));
                break;
            case MultiplePlayTraceClickedAction a:
                // Only the cameras whose trace is prepared play.
                commands.AddRange(a.TraceInfo.Where(t => t.Value.State == TraceState.Prepared).Select(t => new CameraCommand(t.Key, "PlayTrace", true)));
                break;
            case SelectLoopNumberChangedAction a:
                commands.Add(new CameraCommand(a.MacAddress, "LastUsedLoopNo", a.Number));
                break;
            // With no controlled camera or with several, the guard fails and the action adds no
            // command.
            case StartLoopButtonClickedAction a when SingleControlledInformation(state, out var mac) != null:
                commands.Add(new CameraCommand(mac, "StartLoop", a.Number));
                break;
            case StopLoopButtonClickedAction when SingleControlledInformation(state, out var mac) != null:
                commands.Add(new CameraCommand(mac, "StopLoop", true));
                break;
            case AutoLoopSettingPageLinkClickedAction a:
                // Not a command: the camera's settings page opens in the user's browser.
                var camera = state.ApplicationState.CameraList.Entity!.SingleOrDefault(c => c.MacAddress == a.MacAddress);
                if (camera != null)
                {
                    // The scheme follows IsSsl, and the host and port come from the registered
                    // camera.
                    var page = new UriBuilder(camera.IsSsl ? "https" : "http", camera.HostName, (int)camera.PortNo, AutoLoopSettingPage).Uri;
                    Process.Start(new ProcessStartInfo(page.ToString()) { UseShellExecute = true });
                }

                break;
        }
    }
}
