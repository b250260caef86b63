/*
 * Drives JoystickIO against a DirectInput device the test attaches. It turns each reading into the
 * actions the joystick tick would dispatch and checks the results in the store or in the
 * CameraStandIn's document. Each test builds its own store, connects cameras through Connect and
 * selects one for control before any joystick action, so that the action has a target. DirectInput
 * keeps attached devices for the whole process, so Dispose detaches them after every test. Camera
 * effects arrive asynchronously and are awaited with WaitFor, while store-only effects are
 * asserted right after Dispatch.
 */
using System;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.Middlewares;
using MultiCameraController.Models.States;
using SharpDX.DirectInput;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// Joystick camera control: JoystickIO reads the stand-in device a test attaches, and the actions
/// the joystick's tick dispatches from that reading reach the camera stand-in through the
/// program's store. The tick itself runs on a WPF timer and is not run here.
/// </summary>
public sealed class JoystickTests : IDisposable
{
    private const string First = "00-00-00-00-00-01";
    private const string Second = "00-00-00-00-00-02";

    /// <summary>
    /// The default key assignment for the Type1 device, built once and shared by every test, which
    /// only read it.
    /// </summary>
    private static readonly System.Collections.Generic.List<FunctionJoystickKeyAssignment> Type1 =
        FunctionJoystickKeyAssignment.CreateDefalutAssignments(JoystickKeyAssignmentDeviceType.Type1).ToList();

    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so this removes the
    /// attached devices before the next test; without it a later test would read the previous
    /// test's device and its axis values.
    /// </summary>
    public void Dispose() => DirectInput.DetachStandInDevices();

    [Fact]
    public void StickMovesTheControlledCamerasWithDirectionAndSpeed()
    {
        using var camera = new CameraStandIn($"--mac {First}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = First });
        var joystick = new JoystickIO(DirectInputManager.Instance);

        // With no device attached nothing moves.
        joystick.UpdatePosition(Type1, false, true);
        // The null-forgiving Buttons shows the reading holds a button array even with no device;
        // pan, zoom and every button must all be neutral.
        Assert.Equal((0, 0, false), (joystick.CurrentPosition.PanValue, joystick.CurrentPosition.ZoomValue, joystick.CurrentPosition.Buttons!.Any(b => b)));

        // Axes use DirectInput's 0 to 65535 range: X at the top end and Y at zero are full
        // deflections, which the mapping below turns into Right and Up.
        var device = DirectInput.AttachStandInDevice("stick");
        device.X = 65535;
        device.Y = 0;
        device.RotationZ = 0;
        device.Sliders[0] = 65535;
        joystick.UpdatePosition(Type1, false, true);
        var (pan, tilt, zoom) = joystick.ToDirectionFromPosition(joystick.CurrentPosition);
        Assert.Equal((PanParameter.Right, TiltParameter.Up, ZoomParameter.Wide), (pan, tilt, zoom));

        // What the tick dispatches; the joystick pan is set to reverse.
        store.Dispatch(new JoystickPanDirectionChangedAction { IsDirectionForward = false });
        var position = joystick.CurrentPosition;
        // Values go out as magnitudes through Math.Abs because the direction travels separately in
        // PtParameters; with pan set to reverse, the stick's Right reaches the camera as Left.
        store.Dispatch(new JoystickPtOperationAction { PtParameters = new PtParameters { PanParameter = pan, TiltParameter = tilt }, PanValue = Math.Abs(position.PanValue), TiltValue = Math.Abs(position.TiltValue), SliderValue = position.PtzSpeedValue });
        store.Dispatch(new JoystickZoomOperationAction { ZoomParameter = zoom, ZoomValue = Math.Abs(position.ZoomValue), SliderValue = position.PtzSpeedValue });

        // The camera receives commands asynchronously, so the document is polled until the zoom
        // command has arrived before both entries are read.
        WaitFor(() => camera.Document()["ZoomOperation"] != null);
        var document = camera.Document();
        Assert.Equal(("Left", "Up", 100), ((string)document["PanTiltOperation"]!["Pan"]!, (string)document["PanTiltOperation"]!["Tilt"]!, (int)document["PanTiltOperation"]!["PanSpeed"]!));
        Assert.Equal("Wide", (string)document["ZoomOperation"]!["Zoom"]!);
    }

    [Fact]
    public void HatSelectsTheNextCameraOrAsksForTheNextFocusTarget()
    {
        using var first = new CameraStandIn($"--mac {First}");
        using var second = new CameraStandIn($"--mac {Second}", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, first, "admin");
        Connect(store, second, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = First });
        var joystick = new JoystickIO(DirectInputManager.Instance);
        // DirectInput reports the hat in hundredths of a degree clockwise from up, so 9000 is the
        // hat pushed right.
        DirectInput.AttachStandInDevice("stick").PointOfViewControllers[0] = 9000;
        joystick.UpdatePosition(Type1, false, true);
        Assert.Equal(9000, joystick.CurrentPosition.Pov);
        // Lists the MAC addresses of the cameras marked for control in the selected group.
        string[] Controlled() => store.GetState().ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList.Where(c => c.DoesControl).Select(c => c.MacAddress).ToArray();

        // Right on the hat: the next camera, then round to the first; left goes back.
        store.Dispatch(new JoystickRightCameraSelectOperationAction());
        Assert.Equal(new[] { Second }, Controlled());
        // With two cameras, a second Right wraps back to the first.
        store.Dispatch(new JoystickRightCameraSelectOperationAction());
        Assert.Equal(new[] { First }, Controlled());
        // Left from the first wraps round to the last camera, the second.
        store.Dispatch(new JoystickLeftCameraSelectOperationAction());
        Assert.Equal(new[] { Second }, Controlled());

        // Assigned to the focus target, the hat asks for the next one (the focus area sends it).
        // Only notifications on this thread count: registered cameras' refreshes dispatch from
        // timer threads at any moment.
        var reduced = 0;
        var thread = Environment.CurrentManagedThreadId;
        store.StateChanged += () => reduced += Environment.CurrentManagedThreadId == thread ? 1 : 0;
        // Dispatch returns the action; the assertions check that it comes back with the same type
        // and caused exactly one state notification on this thread.
        Assert.IsType<FocusTargetButtonClickedAction>(store.Dispatch(new FocusTargetButtonClickedAction { Value = FocusTargetAction.Next }));
        Assert.Equal(1, reduced);
    }

    [Fact]
    public void ButtonsRecallPresetsOfThePageAndReleaseTheCameras()
    {
        using var camera = new CameraStandIn($"--mac {First}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = First });
        var joystick = new JoystickIO(DirectInputManager.Instance);
        // Button index 2 is pressed; in the Type1 defaults the key whose integer value is 2 is
        // ApplyPreset1, as the lookup below asserts.
        DirectInput.AttachStandInDevice("stick").Buttons[2] = true;
        joystick.UpdatePosition(Type1, false, true);
        // Array.IndexOf gives the first pressed button or -1 when none is pressed, in which case
        // Single below would throw.
        var pressed = Array.IndexOf(joystick.CurrentPosition.Buttons!, true);
        Assert.Equal(JoystickControllerFunction.ApplyPreset1, Type1.Single(k => (int)k.Key == pressed).Function);

        // What the tick dispatches: next page, then preset 1 of page 2, then one-shot AF and release.
        store.Dispatch(new PresetPageNextButtonClickedAction());
        // After one Next the page is 2, so the number below is (2 - 1) * 10 + 1 = 11, the value
        // the camera is then checked for.
        var page = store.GetState().ApplicationState.PresetPageNumber.Entity;
        store.Dispatch(new PresetClickedAction
        {
            Number = (page - 1) * 10 + 1,
            PresetInfo = { [First] = store.GetState().InformationState.CameraInformationTable[First].PresetList.Entity!.Preset },
            ShotExecuteList = { [First] = new PresetShotExecute() },
        });
        Assert.IsType<OneshotAutoFocusButtonClickedAction>(store.Dispatch(new OneshotAutoFocusButtonClickedAction()));
        // The clear is checked at the end: no camera in the selected group may remain controlled.
        store.Dispatch(new ControlCameraSelectionClearClickedAction());

        WaitFor(() => camera.Document()["PresetRecall"] != null);
        Assert.Equal(11, (int)camera.Document()["PresetRecall"]!["Number"]!);
        Assert.DoesNotContain(store.GetState().ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList, c => c.DoesControl);
    }

    [Fact]
    public void RawStateIsReportedForTheKeyAssignmentScreen()
    {
        // No camera is needed here: the raw reading goes from JoystickIO straight into the store.
        var store = Stores.CreateStore();
        var joystick = new JoystickIO(DirectInputManager.Instance);
        var device = DirectInput.AttachStandInDevice("stick");
        device.X = 1000;
        // 27000 hundredths of a degree is the hat pushed left; GetPovDirection reports it in the
        // third of its four flags.
        device.PointOfViewControllers[0] = 27000;
        device.Buttons[4] = true;

        store.Dispatch(new JoystickKeyAssignmentJoystickControllerStateAction { Value = joystick.GetJoystickStateValue() });

        var raw = store.GetState().ApplicationState.RawJoystickControllerState;
        // The dispatch marks the raw state as changed and carries the X axis and button 4 exactly
        // as the device reported them.
        Assert.True(raw.IsChanged);
        Assert.Equal((1000, true), (raw.Entity!.Xaxis, raw.Entity.Buttons[4]));
        Assert.Equal((false, false, true, false), raw.Entity.GetPovDirection());
    }
}
