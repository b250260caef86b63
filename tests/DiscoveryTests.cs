using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using CameraDiscoveryCore.Actions;
using CameraDiscoveryCore.Models.Middlewares;
using CameraDiscoveryCore.Models.States;
using MultiCameraController.Models;
using MultiCameraController.ViewModels;
using Prism.Services.Dialogs;
using Redux;

namespace MultiCameraController.Tests;

/// <summary>
/// Discovery multicasts, so these tests run only inside the isolated network namespace that
/// README's test command makes (loopback alone).
/// </summary>
public class DiscoveryTests
{
    /// <summary>The vendor the discovery middleware accepts, read from the middleware itself.</summary>
    private static readonly string Vendor = (string)typeof(DiscoveryMiddleware)
        .GetField("IdentifierTarget", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;

    [Fact]
    public void FindCameraRequestListsTheStandIn()
    {
        RequireIsolatedNetwork();
        using var camera = new CameraStandIn($"--mdns --vendor {Vendor} --mac 00:1a:2b:3c:4d:5e --model CAM-1 --serial S100 --device camera --type ptz --user admin --password admin", port: 80);
        var store = Stores.CreateDiscoveryStore();

        var state = Search(store);

        var found = Assert.Single(state.CameraInfoList.Entity!);
        Assert.Equal("00-1a-2b-3c-4d-5e", found.MacAddress);
        Assert.Equal(("CAM-1", "S100", Device.Camera, CameraType.Ptz), (found.ModelName, found.SerialNumber, found.Device, found.CameraType));
        Assert.Equal("127.0.0.1", found.Ipv4Address);
        Assert.True(found.IsIpv4Enabled);
        // A later answer leaves the state already read as it was.
        store.Dispatch(new FindCameraSuccessAction { Camera = new DiscoveredCameraInfo { MacAddress = "00-1a-2b-3c-4d-99", ModelName = "CAM-2" } });
        Assert.Single(state.CameraInfoList.Entity!);
        Assert.Equal(2, store.GetState().CameraInfoList.Entity!.Count);
    }

    [Fact]
    public void AKeyWithoutValueInTheAnswerIsReadAsAbsent()
    {
        RequireIsolatedNetwork();
        // The --txt device option gives the answer a device key with no value. The camera is still
        // listed, and only its Device reads null.
        using var camera = new CameraStandIn($"--mdns --vendor {Vendor} --mac 00:1a:2b:3c:4d:5e --model CAM-1 --txt device", port: 80);

        var state = Search(Stores.CreateDiscoveryStore());

        Assert.Null(Assert.Single(state.CameraInfoList.Entity!).Device);
    }

    [Fact]
    public void OtherVendorsAreSkippedAndRepeatedMacsMerged()
    {
        RequireIsolatedNetwork();
        using var first = new CameraStandIn($"--mdns --vendor {Vendor} --mac 00:1a:2b:3c:4d:5e --model CAM-1 --user admin --password admin", "127.0.0.1", 80);
        using var same = new CameraStandIn($"--mdns --vendor {Vendor} --mac 00:1a:2b:3c:4d:5e --model CAM-1 --user admin --password admin", "127.0.0.2", 80);
        using var other = new CameraStandIn("--mdns --vendor other --mac 00:1a:2b:3c:4d:99 --model CAM-9 --user admin --password admin", "127.0.0.3", 80);
        var store = Stores.CreateDiscoveryStore();

        var state = Search(store);

        var found = Assert.Single(state.CameraInfoList.Entity!);
        Assert.Equal("00-1a-2b-3c-4d-5e", found.MacAddress);
    }

    [Fact]
    public void FindCameraDialogOffersUnregisteredCamerasAndHandsBackTheAddress()
    {
        RequireIsolatedNetwork();
        using var registered = new CameraStandIn($"--mdns --vendor {Vendor} --mac 00:1a:2b:3c:4d:01 --model CAM-1", "127.0.0.1", 80);
        using var unregistered = new CameraStandIn($"--mdns --vendor {Vendor} --mac 00:1a:2b:3c:4d:02 --model CAM-2", "127.0.0.2", 80);
        var store = Stores.CreateStore();
        CameraRegistrationTests.Connect(store, registered, "admin");
        var dialog = new FindCameraDialogViewModel(Stores.CreateDiscoveryStore(), store);
        IDialogResult? result = null;
        dialog.RequestClose += r => result = r;

        dialog.OnDialogOpened(new DialogParameters());
        // OK cannot run while no camera is selected.
        Assert.False(dialog.OnOkButtonClicked.CanExecute());
        // CanReSearchClick turns true once the search that the dialog started on opening has
        // ended, so the test waits on it in place of Search.
        CameraRegistrationTests.WaitFor(() => dialog.CanReSearchClick);
        dialog.SelectedCamera = Assert.Single(dialog.CameraList);
        dialog.OnOkButtonClicked.Execute();

        // The dialog's list shows the MAC in upper case, unlike the lower-case form the discovery
        // store holds.
        Assert.Equal("00-1A-2B-3C-4D-02", dialog.SelectedCamera.MacAddress);
        Assert.Equal(ButtonResult.OK, result!.Result);
        // The dialog hands back the camera's IPv4 address, not its MAC, under the SelectedItem
        // key.
        Assert.Equal("127.0.0.2", result.Parameters.GetValue<string>("SelectedItem"));
    }

    /// <summary>Dispatches a search and waits for its end; CanFind is false while it runs.</summary>
    private static DiscoveryState Search(IStore<DiscoveryState> store)
    {
        store.Dispatch(new FindCameraRequestAction());
        // CanFind must already be false when Dispatch returns, or the loop below would end at once
        // and the result would be read before any answer came in.
        Assert.False(store.GetState().CanFind.Entity);
        // Polls every 100 ms for up to 15 s, about 150 checks. The assert after the loop fails any
        // search that has not ended by the deadline.
        var deadline = DateTime.UtcNow.AddSeconds(15);
        while (!store.GetState().CanFind.Entity && DateTime.UtcNow < deadline)
        {
            Thread.Sleep(100);
        }

        Assert.True(store.GetState().CanFind.Entity);
        return store.GetState();
    }

    private static void RequireIsolatedNetwork()
    {
        // Any interface other than loopback that is up counts. An empty list passes.
        var outside = NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up)
            .Select(n => n.Name).ToList();
        Assert.True(outside.Count == 0, $"Discovery multicasts: run the tests with README's test command, inside a network namespace with loopback alone (interfaces up here: {string.Join(", ", outside)}).");
    }
}
