using System;
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Models.States;
using SharpDX.DirectInput;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Reads the joystick through DirectInput and turns its state into what the camera control
/// uses, following the key assignment. With no joystick attached every value stays at rest.
/// </summary>
public class JoystickIO
{
    /// <summary>
    /// The centre of an axis (axes run from 0 to 65535).
    /// </summary>
    private const int AxisCentre = 32767;

    /// <summary>
    /// Deflections up to this far from the centre count as the stick at rest.
    /// </summary>
    private const int DeadZone = 2048;

    private const int AxisMaximum = 65535;

    private readonly DirectInputManager _manager;
    private Joystick? _joystick;

    public JoystickIO(DirectInputManager manager)
    {
        _manager = manager;
    }

    public JoystickPosition CurrentPosition { get; } = new JoystickPosition();

    public JoystickPosition PreviousPositon { get; } = new JoystickPosition();

    /// <summary>
    /// The joystick's raw state for the key assignment screen; at rest with no joystick.
    /// </summary>
    public JoystickControllerState GetJoystickStateValue()
    {
        var state = ReadState();
        if (state == null)
        {
            return new JoystickControllerState { Xaxis = AxisCentre, Yaxis = AxisCentre, Zaxis = AxisCentre, RotationXaxis = AxisCentre, RotationYaxis = AxisCentre, RotationZaxis = AxisCentre };
        }

        return new JoystickControllerState
        {
            Xaxis = state.X,
            Yaxis = state.Y,
            Zaxis = state.Z,
            RotationXaxis = state.RotationX,
            RotationYaxis = state.RotationY,
            RotationZaxis = state.RotationZ,
            Sliders = state.Sliders.FirstOrDefault(),
            Pov = state.PointOfViewControllers.FirstOrDefault(-1),
            Buttons = (bool[])state.Buttons.Clone(),
        };
    }

    /// <summary>
    /// Reads the joystick into CurrentPosition: pan, tilt, zoom and speed from the inputs
    /// assigned to them (in auto detection from the type 1 default axes), the first hat and the
    /// buttons. Reverse speed direction turns the speed axis around. An unassigned speed is full
    /// speed.
    /// </summary>
    public void UpdatePosition(List<FunctionJoystickKeyAssignment> keys, bool isAutoDetection, bool isPtzSpeedDirectionForward)
    {
        var state = ReadState();
        if (isAutoDetection)
        {
            keys = FunctionJoystickKeyAssignment.CreateDefalutAssignments(JoystickKeyAssignmentDeviceType.Type1).ToList();
        }

        JoystickControllerValue KeyOf(JoystickControllerFunction function) => keys.FirstOrDefault(k => k.Function == function)?.Key ?? JoystickControllerValue.None;

        if (state == null)
        {
            CurrentPosition.PanValue = 0;
            CurrentPosition.TiltValue = 0;
            CurrentPosition.ZoomValue = 0;
            CurrentPosition.PtzSpeedValue = PreviousPositon.PtzSpeedValue;
            CurrentPosition.Pov = -1;
            CurrentPosition.Buttons = new bool[128];
            return;
        }

        CurrentPosition.PanValue = Deflection(Axis(state, KeyOf(JoystickControllerFunction.Pan)));
        CurrentPosition.TiltValue = Deflection(Axis(state, KeyOf(JoystickControllerFunction.Tilt)));
        CurrentPosition.ZoomValue = Deflection(Axis(state, KeyOf(JoystickControllerFunction.Zoom)));
        var speed = Axis(state, KeyOf(JoystickControllerFunction.PTZSpeed));
        CurrentPosition.PtzSpeedValue = speed == null ? AxisMaximum : isPtzSpeedDirectionForward ? speed.Value : AxisMaximum - speed.Value;
        CurrentPosition.Pov = state.PointOfViewControllers.FirstOrDefault(-1);
        CurrentPosition.Buttons = (bool[])state.Buttons.Clone();
    }

    /// <summary>
    /// The directions a position asks for: pan left below the centre, tilt up below the centre
    /// (the stick pushed forward), zoom tele above the centre.
    /// </summary>
    public (PanParameter, TiltParameter, ZoomParameter) ToDirectionFromPosition(JoystickPosition position)
    {
        var pan = position.PanValue < 0 ? PanParameter.Left : position.PanValue > 0 ? PanParameter.Right : PanParameter.Stop;
        var tilt = position.TiltValue < 0 ? TiltParameter.Up : position.TiltValue > 0 ? TiltParameter.Down : TiltParameter.Stop;
        var zoom = position.ZoomValue > 0 ? ZoomParameter.Tele : position.ZoomValue < 0 ? ZoomParameter.Wide : ZoomParameter.Stop;
        return (pan, tilt, zoom);
    }

    /// <summary>
    /// Keeps the current position as the previous one for the next tick.
    /// </summary>
    public void RetainPosition(JoystickPosition current, JoystickPosition previous)
    {
        previous.PanValue = current.PanValue;
        previous.TiltValue = current.TiltValue;
        previous.ZoomValue = current.ZoomValue;
        previous.PtzSpeedValue = current.PtzSpeedValue;
        previous.Pov = current.Pov;
        previous.Buttons = (bool[]?)current.Buttons?.Clone();
    }

    /// <summary>
    /// Polls the joystick, opening one when none is open; null while none is attached (a joystick
    /// that was unplugged is dropped and looked for again on the next read).
    /// </summary>
    private JoystickState? ReadState()
    {
        try
        {
            _joystick ??= _manager.OpenJoystick();
            _joystick?.Poll();
            return _joystick?.GetCurrentState();
        }
        catch (SharpDXException)
        {
            _joystick?.Dispose();
            _joystick = null;
            return null;
        }
    }

    /// <summary>
    /// The value of an axis input (0 to 65535); a combined input reads the mean of its two axes;
    /// null for an input that is no axis.
    /// </summary>
    private static int? Axis(JoystickState state, JoystickControllerValue key)
    {
        return key switch
        {
            JoystickControllerValue.Xaxis => state.X,
            JoystickControllerValue.Yaxis => state.Y,
            JoystickControllerValue.Zaxis => state.Z,
            JoystickControllerValue.RotationXaxis => state.RotationX,
            JoystickControllerValue.RotationYaxis => state.RotationY,
            JoystickControllerValue.RotationZaxis => state.RotationZ,
            JoystickControllerValue.Sliders => state.Sliders.FirstOrDefault(),
            JoystickControllerValue.RotationXaxisRotationYaxis => (state.RotationX + state.RotationY) / 2,
            JoystickControllerValue.ZaxisRotationZaxis => (state.Z + state.RotationZ) / 2,
            _ => null,
        };
    }

    /// <summary>
    /// An axis value as a signed deflection from the centre; 0 inside the dead zone or for no
    /// axis.
    /// </summary>
    private static int Deflection(int? axis)
    {
        if (axis == null)
        {
            return 0;
        }

        var deflection = Math.Clamp(axis.Value - AxisCentre, -AxisCentre, AxisCentre);
        return Math.Abs(deflection) <= DeadZone ? 0 : deflection;
    }
}
