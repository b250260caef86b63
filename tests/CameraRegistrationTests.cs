/*
 * These tests drive the program's store from Stores.CreateStore with the actions the camera
 * dialogs dispatch, against a CameraStandIn process on a loopback address. The store's camera
 * middleware reaches the camera on its own threads, so most assertions go through WaitFor, which
 * polls the state until a condition holds. Connect and WaitFor are public static helpers that the
 * other test classes import with using static. The assembly attribute makes every test in this
 * assembly run one at a time.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using CameraDiscoveryCore.Models.States;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using Redux;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MultiCameraController.Tests;

/// <summary>
/// Registration, editing, deletion and refresh of cameras through the program's store and its
/// camera middleware, against the camera stand-in, dispatching what the dialogs dispatch.
/// </summary>
public class CameraRegistrationTests
{
    /// <summary>
    /// The camera process is told to report this MAC through --mac, and the store keys its tables
    /// by it, as CameraInformationTable[Mac] shows.
    /// </summary>
    private const string Mac = "00-1A-2B-3C-4D-5E";

    [Fact]
    public void ConnectRegistersTheCameraWithWhatItReports()
    {
        // The camera process requires user admin with password secret, so Connect below must pass
        // "secret".
        using var camera = new CameraStandIn($"--user admin --password secret --mac {Mac} --model CAM-1");
        var store = Stores.CreateStore();

        Connect(store, camera, "secret");

        var registered = Assert.Single(store.GetState().ApplicationState.CameraList.Entity!);
        Assert.Equal((Mac, "CAM-1", "127.0.0.1", CameraState.Connectable), (registered.MacAddress, registered.ModelName, registered.HostName, registered.State));
        Assert.True(store.GetState().InformationState.CameraInformationTable[Mac].CanUsePTControl.Entity);
        // Registration also puts the camera into the selected group at slot order 0, the first
        // slot.
        var slot = Assert.Single(store.GetState().ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList);
        Assert.Equal((Mac, 0), (slot.MacAddress, slot.Order));
    }

    [Fact]
    public void RefusedOrSilentCameraChangesTheMessageAndRegistersNothing()
    {
        using var camera = new CameraStandIn($"--user admin --password secret --mac {Mac}");
        var store = Stores.CreateStore();
        var messages = new System.Collections.Generic.List<string>();
        // This handler runs after every reduce and records a message only on states where Message
        // is flagged as changed, so each new message adds exactly one entry.
        store.StateChanged += () =>
        {
            if (store.GetState().ApplicationState.Message.IsChanged)
            {
                messages.Add(store.GetState().ApplicationState.Message.Entity!);
            }
        };

        // A wrong password is expected to produce a message containing 401, which is checked below
        // as messages[0].
        store.Dispatch(new ConnectButtonClickedAction { CameraName = "A", IPv4Address = camera.Host, UserName = "admin", Password = "wrong", Port = (uint)camera.Port });
        WaitFor(() => messages.Count == 1);
        // This connects as a guest to port 9 rather than the camera's port. It must yield the
        // second message and still register nothing.
        store.Dispatch(new ConnectButtonClickedAction { CameraName = "B", IPv4Address = camera.Host, Port = 9, IsGuest = true });
        WaitFor(() => messages.Count == 2);

        Assert.Empty(store.GetState().ApplicationState.CameraList.Entity!);
        Assert.Contains("401", messages[0]);
    }

    [Fact]
    public void GuestCameraIsReachedWithoutCredentials()
    {
        using var camera = new CameraStandIn($"--guest --user admin --password secret --mac {Mac}");
        var store = Stores.CreateStore();

        // No UserName or Password is set; the camera was started with --guest, so it answers
        // anyway.
        store.Dispatch(new ConnectButtonClickedAction { CameraName = "A", IPv4Address = camera.Host, Port = (uint)camera.Port, IsGuest = true });

        WaitFor(() => store.GetState().ApplicationState.CameraList.Entity!.Count == 1);
    }

    [Fact]
    public void EditReconnectsTheCameraAtItsNewAddress()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        using var moved = new CameraStandIn($"--mac {Mac} --user operator --password other", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        DetectChanged<System.Collections.Generic.List<Camera>>? edited = null;
        // The handler is attached after Connect, so it skips the registration. The ??= keeps only
        // the first CameraList snapshot flagged as changed, which is the edit's.
        store.StateChanged += () => edited ??= store.GetState().ApplicationState.CameraList.IsChanged ? store.GetState().ApplicationState.CameraList : null;

        store.Dispatch(new EditDialogConnectButtonClickedAction { MacAddress = Mac, CameraName = "Moved", IPv4Address = moved.Host, UserName = "operator", Password = "other", Port = (uint)moved.Port, PtSpeedMode = PtSpeedControlMode.PtSpeedManual });
        WaitFor(() => edited != null);
        // Reconnecting under the same MAC must not add a second information entry; the
        // Assert.Single below checks that.
        store.Dispatch(new ReconnectedCameraAction { MacAddress = Mac });

        // The edit is expected to replace the entry (ValueChanged), not to remove it and add a new
        // one.
        Assert.Equal(ChangeType.ValueChanged, edited!.ChangeType);
        var camera2 = Assert.Single(edited.Entity!);
        Assert.Equal(("Moved", "127.0.0.2", (uint)moved.Port, PtSpeedControlMode.PtSpeedManual), (camera2.CameraName, camera2.HostName, camera2.PortNo, camera2.PtSpeedControlMode));
        Assert.Single(store.GetState().InformationState.CameraInformationTable);
    }

    [Fact]
    public void DeleteRemovesTheCameraEverywhere()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");

        // There is no WaitFor after this dispatch, so the removal from the list, the group and the
        // information table is expected within the dispatch itself.
        store.Dispatch(new DeleteCameraButtonClickedAction { MacAddress = Mac });

        var state = store.GetState();
        Assert.Equal(ChangeType.Decreased, state.ApplicationState.CameraList.ChangeType);
        Assert.Empty(state.ApplicationState.CameraList.Entity!);
        Assert.Empty(state.ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList);
        Assert.Empty(state.InformationState.CameraInformationTable);
    }

    [Fact]
    public void TimerReadsChangesAndNoticesASilentCamera()
    {
        // There is no using here because the test disposes the camera part-way to make it go
        // silent.
        var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        var readings = new System.Collections.Generic.List<DetectChanged<bool>>();
        store.StateChanged += () =>
        {
            // Only states where CameraList did not change are recorded, so the readings come from
            // the periodic reads rather than from registration. The lock guards the list, because
            // StateChanged can fire on other threads.
            if (store.GetState().ApplicationState.CameraList.IsChanged == false && store.GetState().InformationState.CameraInformationTable.TryGetValue(Mac, out var info))
            {
                lock (readings)
                {
                    readings.Add(info.CanUsePTControl);
                }
            }
        };

        WaitFor(() => readings.Count > 0);
        // This changes the value on the camera, so a later timer read must report it as changed.
        camera.Set("CanUsePTControl", JsonValue.Create(false));
        WaitFor(() => readings.Any(r => r.IsChanged));
        camera.Dispose();
        // Once the process is killed, the next reads are expected to mark the camera Disconnected.
        WaitFor(() => store.GetState().ApplicationState.CameraList.Entity!.Single().State == CameraState.Disconnected);

        Assert.False(readings[0].IsChanged);
        var change = readings.First(r => r.IsChanged);
        Assert.False(change.Entity);
        // After the one flagged reading, every later reading of the same value must be unflagged.
        // A change is reported once, not on every poll.
        Assert.True(readings.SkipWhile(r => r != change).Skip(1).All(r => !r.IsChanged));
    }

    public static void Connect(IStore<State> store, CameraStandIn camera, string password)
    {
        store.Dispatch(new ConnectButtonClickedAction { CameraName = "Camera " + camera.Host, IPv4Address = camera.Host, UserName = "admin", Password = password, Port = (uint)camera.Port });
        WaitFor(() => store.GetState().ApplicationState.CameraList.Entity!.Any(c => c.HostName == camera.Host));
    }

    /// <summary>
    /// WaitFor checks the condition at once and then every 50 ms. It fails with "timed out" on the
    /// first false check made after 15 seconds have passed. A condition that is already true
    /// returns without sleeping.
    /// </summary>
    public static void WaitFor(Func<bool> condition)
    {
        var deadline = DateTime.UtcNow.AddSeconds(15);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "timed out");
            Thread.Sleep(50);
        }
    }
}
