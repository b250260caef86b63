/*
 * These tests check the rules for control slots, the management list's sort and the closing of the
 * management dialog. Most dispatch an action and read the store straight back, because the reduce
 * is done within Dispatch. Cameras are registered through the Connect and WaitFor helpers from
 * CameraRegistrationTests. The last test builds view models with no WPF type on a real
 * EventAggregator and counts the close events they publish.
 */
using System.Linq;
using CameraDiscoveryCore.Models.States;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using Prism.Events;
using Prism.Services.Dialogs;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// Control slots, the camera management list's sort and the management dialog's close, through
/// the store and the view models that hold no WPF type.
/// </summary>
public class CameraSelectionTests
{
    [Fact]
    public void SlotsFollowTheSelectionRules()
    {
        using var first = new CameraStandIn("--mac 00-00-00-00-00-01");
        using var second = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, first, "admin");
        Connect(store, second, "admin");
        // The slots are read in Order, so index 0 is the camera connected first (00-…-01) and
        // index 1 is the second.
        bool[] Controlled() => store.GetState().ApplicationState.GroupList.Entity!.Single(g => g.IsSelected)
            .GroupCameraList.OrderBy(c => c.Order).Select(c => c.DoesControl).ToArray();

        // When no other camera is controlled, clicking a camera toggles it: the first click gives
        // {true, false} and the second gives {false, false}.
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = "00-00-00-00-00-01" });
        Assert.Equal(new[] { true, false }, Controlled());
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = "00-00-00-00-00-01" });
        Assert.Equal(new[] { false, false }, Controlled());
        store.Dispatch(new AllControlCameraSelectionSelectedAction());
        Assert.Equal(new[] { true, true }, Controlled());
        // With others controlled, a click keeps the camera controlled: only the last one is released.
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = "00-00-00-00-00-01" });
        Assert.Equal(new[] { true, true }, Controlled());
        store.Dispatch(new ControlCameraSelectionClearClickedAction());
        Assert.Equal(new[] { false, false }, Controlled());
    }

    [Fact]
    public void SelectAllSkipsCamerasThatDoNotAnswer()
    {
        // There is no using here because this camera is killed before the select-all.
        var silent = new CameraStandIn("--mac 00-00-00-00-00-01");
        using var live = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, silent, "admin");
        Connect(store, live, "admin");
        silent.Dispose();
        // This waits until the killed camera is marked Disconnected, so that select-all sees it as
        // not answering.
        WaitFor(() => store.GetState().ApplicationState.CameraList.Entity!.Any(c => c.State == CameraState.Disconnected));

        store.Dispatch(new AllControlCameraSelectionSelectedAction());

        var group = store.GetState().ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList;
        // Only the live camera's slot may end up with DoesControl set.
        Assert.Equal(new[] { "00-00-00-00-00-02" }, group.Where(c => c.DoesControl).Select(c => c.MacAddress));
    }

    [Fact]
    public void ManagementChoicesAreKeptInTheStore()
    {
        using var camera = new CameraStandIn("--mac 00-00-00-00-00-01");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");

        store.Dispatch(new PtSpeedControlModeComboBoxSelectedChangedAction { MacAddress = "00-00-00-00-00-01", PtSpeedMode = PtSpeedControlMode.PtSpeedAuto2 });
        // Changing the speed mode counts as ValueChanged on the camera list and takes effect
        // within the dispatch.
        Assert.Equal(ChangeType.ValueChanged, store.GetState().ApplicationState.CameraList.ChangeType);
        Assert.Equal(PtSpeedControlMode.PtSpeedAuto2, store.GetState().ApplicationState.CameraList.Entity!.Single().PtSpeedControlMode);
        // nameof gives "CameraName", which is the SortPath checked below.
        store.Dispatch(new CameraManagementListSortChangedAction { ListSortInfomation = new ListSortInfomation { SortPath = nameof(ObservableCamera.CameraName), SortDirection = System.ComponentModel.ListSortDirection.Descending } });

        var sort = store.GetState().ApplicationState.CameraManagementListSort;
        Assert.True(sort.IsChanged);
        Assert.Equal(("CameraName", System.ComponentModel.ListSortDirection.Descending), (sort.Entity!.SortPath, sort.Entity.SortDirection));
    }

    [Fact]
    public void ClosingCameraManagementSignalsItsParts()
    {
        var store = Stores.CreateStore();
        var events = new EventAggregator();
        var group = new GroupManagementViewModel(store, events);
        // The last two constructor arguments are passed as null.
        var dialog = new CameraManagementDialogViewModel(store, events, null!, null!);
        var closes = 0;
        // Each publication of CameraManagementDialogEvent on this aggregator adds one to closes.
        events.GetEvent<PubSubEvent<CameraManagementDialogEvent>>().Subscribe(_ => closes++);
        IDialogResult? result = null;
        dialog.RequestClose += r => result = r;

        // The close button is expected to raise RequestClose with ButtonResult.OK. Across the
        // button and OnDialogClosed together, exactly one close event must be published.
        dialog.OnCloseButtonClicked.Execute();
        dialog.OnDialogClosed();

        Assert.Equal(ButtonResult.OK, result!.Result);
        Assert.Equal(1, closes);
    }
}
