using System;
using System.Collections.Generic;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// The joystick's camera commands: pan/tilt and zoom moves and preset recalls.
/// </summary>
public partial class CameraMiddleware
{
    /// <summary>
    /// Moves go to the controlled cameras, turned round where the joystick direction is set to
    /// reverse, at a speed in percent of the stick's deflection times the speed axis; a preset
    /// recall goes to each camera the action names, as a shot where the camera can recall one.
    /// </summary>
    partial void JoystickCommands(State state, IAction action, List<CameraCommand> commands)
    {
        var application = state.ApplicationState;
        switch (action)
        {
            case JoystickPtOperationAction a:
                var pan = application.IsJoystickPanDirectionForward.Entity ? a.PtParameters.PanParameter : Reverse(a.PtParameters.PanParameter);
                var tilt = application.IsJoystickTiltDirectionForward.Entity ? a.PtParameters.TiltParameter : Reverse(a.PtParameters.TiltParameter);
                foreach (var camera in ControlledCameras(state))
                {
                    commands.Add(new CameraCommand(camera.MacAddress, "PanTiltOperation", new { Pan = pan, Tilt = tilt, PanSpeed = Speed(a.PanValue, a.SliderValue), TiltSpeed = Speed(a.TiltValue, a.SliderValue) }));
                }

                break;

            case JoystickZoomOperationAction a:
                var zoom = application.IsJoystickZoomDirectionForward.Entity ? a.ZoomParameter : Reverse(a.ZoomParameter);
                foreach (var camera in ControlledCameras(state))
                {
                    commands.Add(new CameraCommand(camera.MacAddress, "ZoomOperation", new { Zoom = zoom, ZoomSpeed = Speed(a.ZoomValue, a.SliderValue) }));
                }

                break;

            case PresetClickedAction a:
                foreach (var macAddress in a.PresetInfo.Keys)
                {
                    var shot = a.ShotExecuteList.TryGetValue(macAddress, out var execute) && execute.CanShotExecute ? execute : null;
                    commands.Add(new CameraCommand(macAddress, "PresetRecall", new
                    {
                        a.Number,
                        SpeedMode = a.PresetSpeedMode,
                        ShotMode = shot == null ? PresetShotMode.None : application.ShotMode.Entity,
                        ShotValue = shot?.ShotValue ?? 0,
                    }));
                }

                break;
        }
    }

    /// <summary>
    /// A move's speed in percent: the deflection (0 to 32767) scaled by the speed axis (0 to 65535).
    /// </summary>
    private static int Speed(int deflection, int slider)
    {
        return (int)Math.Round(100.0 * deflection / 32767 * slider / 65535);
    }

    private static PanParameter Reverse(PanParameter pan) => pan switch
    {
        PanParameter.Left => PanParameter.Right,
        PanParameter.Right => PanParameter.Left,
        _ => pan,
    };

    private static TiltParameter Reverse(TiltParameter tilt) => tilt switch
    {
        TiltParameter.Up => TiltParameter.Down,
        TiltParameter.Down => TiltParameter.Up,
        _ => tilt,
    };

    private static ZoomParameter Reverse(ZoomParameter zoom) => zoom switch
    {
        ZoomParameter.Tele => ZoomParameter.Wide,
        ZoomParameter.Wide => ZoomParameter.Tele,
        _ => zoom,
    };
}
