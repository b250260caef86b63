/*
 * Checks the trace, auto loop and operation area features end to end. The CameraStandIn's document
 * is changed with Set, the change reaches the store through the registered camera's refresh, and
 * commands travel back as entries in that document. The trace tests dispatch the same actions as
 * the trace view model, building TraceInfo from the trace lists the store currently holds. The
 * auto loop panel and the operation area are driven through their own view models and read back
 * after WaitFor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using Prism.Commands;
using Redux;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// The trace panel (its view model holds WPF types: what it reads and dispatches goes through the
/// store), the auto loop panel and the operation area, against the camera stand-in.
/// </summary>
public class TraceTests
{
    private const string Mac = "00-00-00-00-00-01";
    private const string OtherMac = "00-00-00-00-00-02";

    [Fact]
    public void TraceSlotsFollowWhatTheCameraRecorded()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");

        TraceList? changed = null;
        // Records the first trace list marked changed; ??= keeps it, so later refreshes from timer
        // threads cannot replace it.
        store.StateChanged += () =>
        {
            var traceList = store.GetState().InformationState.CameraInformationTable[Mac].TraceList;
            changed ??= traceList.IsChanged ? traceList.Entity : null;
        };

        // One recorded slot with a name and thumbnail, and one empty slot.
        camera.Set("TraceList.Trace", JsonNode.Parse("""[{ "Number": 1, "IsRecord": true, "Name": "Stage", "ThumbnailData": "AAEC" }, { "Number": 2, "IsRecord": false, "Name": "" }]"""));

        WaitFor(() => changed != null);
        Assert.Equal(("Stage", true, "AAEC"), (changed!.Trace[0].Name, changed.Trace[0].IsRecord, changed.Trace[0].ThumbnailData));
        Assert.False(changed.Trace[1].IsRecord);
    }

    [Fact]
    public void PrepareReachesEveryControlledCameraAndPlayOnlyThePreparedOnes()
    {
        using var first = new CameraStandIn($"--mac {Mac}");
        using var second = new CameraStandIn($"--mac {OtherMac}", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, first, "admin");
        Connect(store, second, "admin");
        // Marks both cameras as controlled, so the prepare goes to each of them.
        store.Dispatch(new AllControlCameraSelectionSelectedAction());
        // What the trace view model sends: the trace lists of the controlled cameras.
        Dictionary<string, TraceList> TraceInfo() => store.GetState().InformationState.CameraInformationTable.ToDictionary(e => e.Key, e => e.Value.TraceList.Entity!);

        store.Dispatch(new PrepareTraceClickedAction { Number = 2, TraceInfo = TraceInfo() });
        WaitFor(() => (int?)first.Document()["PrepareTrace"] == 2 && (int?)second.Document()["PrepareTrace"] == 2);
        // Only the first camera reports Prepared; the second stays unprepared, so the play below
        // is expected to skip it.
        first.Set("TraceList.State", JsonValue.Create("Prepared"));
        // Waits until the store holds that state, since TraceInfo reads it from the store.
        WaitFor(() => store.GetState().InformationState.CameraInformationTable[Mac].TraceList.Entity!.State == TraceState.Prepared);
        store.Dispatch(new MultiplePlayTraceClickedAction { TraceInfo = TraceInfo() });

        WaitFor(() => (bool?)first.Document()["PlayTrace"] == true);
        // An entry the second camera never received stays null in its document.
        Assert.Null(second.Document()["PlayTrace"]);
    }

    [Fact]
    public void AutoLoopPanelChoosesStartsAndStopsTheControlledCamerasLoop()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        // Created before the camera connects, so it has to pick the camera up from later store
        // changes.
        var panel = new CameraOperationAutoLoopViewModel(store);
        Connect(store, camera, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        // Before any choice, loop 1 is selected and named Loop 1, and only start is clickable.
        Assert.Equal((true, "Loop 1", true, false), (panel.DoesAutoLoop1Selected, panel.SelectedLoopName, panel.IsClickableStartButton, panel.IsClickableStopButton));

        // Choosing loop 3 writes LastUsedLoopNo to the camera; the shown name follows once the
        // store updates.
        panel.On3ButtonClicked.Execute();
        WaitFor(() => panel.SelectedLoopName == "Loop 3");
        Assert.Equal(3, (int?)camera.Document()["LastUsedLoopNo"]);
        panel.OnStartClicked.Execute();
        WaitFor(() => (int?)camera.Document()["StartLoop"] == 3);
        // The Running status swaps which of start and stop is clickable.
        camera.Set("AutoLoopExecuteStatus", JsonValue.Create("Running"));
        WaitFor(() => panel.IsClickableStopButton && !panel.IsClickableStartButton);
        panel.OnStopClicked.Execute();

        WaitFor(() => (bool?)camera.Document()["StopLoop"] == true);
        // Loop numbers the camera does not list select nothing and show no name.
        camera.Set("LastUsedLoopNo", 6);
        camera.Set("LoopNameList.5", "Stage");
        WaitFor(() => panel.SelectedLoopName == string.Empty && store.GetState().AutoLoopConfigState.AutoLoopConfigTable[Mac].LoopNameList.Entity![5] == "Stage");
        // The store takes 0 as it is; the change to 2 then selects Loop 2 again.
        camera.Set("LastUsedLoopNo", 0);
        WaitFor(() => store.GetState().AutoLoopConfigState.AutoLoopConfigTable[Mac].LastUsedLoopNo.Entity == 0);
        camera.Set("LastUsedLoopNo", 2);
        WaitFor(() => panel.SelectedLoopName == "Loop 2" && panel.DoesAutoLoop2Selected);
    }

    [Fact]
    public void EachToggleShowsOrHidesItsPanelAndTheTabFollowsTheStore()
    {
        var store = Stores.CreateStore();
        var area = new CameraOperationAreaViewModel(store);
        // Each property whose name ends in Visible is a panel's shown flag; each
        // DelegateCommand<bool?> property is a panel toggle.
        var flags = typeof(CameraOperationAreaViewModel).GetProperties().Where(p => p.Name.EndsWith("Visible")).ToList();
        var toggles = typeof(CameraOperationAreaViewModel).GetProperties().Where(p => p.PropertyType == typeof(DelegateCommand<bool?>)).ToList();

        foreach (var toggle in toggles)
        {
            // Strips On and VisibleChanged from the command name; WhiteBalanceDetail is the one
            // panel whose flag, IsWBColorMatrixVisible, does not follow that pattern.
            var panel = toggle.Name["On".Length..^"VisibleChanged".Length];
            var command = (DelegateCommand<bool?>)toggle.GetValue(area)!;
            command.Execute(false);
            // Exactly one flag may be false, the toggle's own; every other panel stays visible.
            Assert.Equal(new[] { "Is" + (panel == "WhiteBalanceDetail" ? "WBColorMatrix" : panel) + "Visible" }, flags.Where(f => !(bool)f.GetValue(area)!).Select(f => f.Name));
            // Shows the panel again so the next toggle starts with every panel visible.
            command.Execute(true);
        }

        store.Dispatch(new CameraOperationTabSelectedChangedAction { CameraOperationTab = CameraOperationTab.AddOn });
        // Nineteen toggles are expected, each of which the loop matched to its flag.
        Assert.Equal(19, toggles.Count);
        Assert.Equal((false, false, true), (area.IsBasicOperationTabSelected, area.IsDetailOperationTabSelected, area.IsAddOnOperationTabSelected));
    }
}
