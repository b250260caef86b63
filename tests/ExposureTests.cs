using System.Linq;
using System.Text.Json.Nodes;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using Redux;
using static MultiCameraController.Models.States.Exposure;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// The exposure and exposure detail panels through their view models and the program's store,
/// against the camera stand-in (starting values in stubs/Camera/camera.json).
/// </summary>
public class ExposureTests
{
    private const string Mac = "00-1A-2B-3C-4D-5E";

    [Fact]
    public void PanelIsEnabledOnlyForOneControlledConnectableCamera()
    {
        // first is disposed inside the test to cut the connection, so it has no using declaration.
        var first = new CameraStandIn($"--mac {Mac}");
        using var second = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, first, "admin");
        Connect(store, second, "admin");
        var vm = new CameraOperationExposureViewModel(store);

        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        Assert.True(vm.CanExposureControl);
        Assert.Equal("1/60", vm.ShutterDisplayValue);
        // Controlling both cameras disables the panel and empties its labels, and clearing the
        // selection also leaves it disabled.
        store.Dispatch(new AllControlCameraSelectionSelectedAction());
        Assert.False(vm.CanExposureControl);
        Assert.Equal(string.Empty, vm.ShutterDisplayValue);
        store.Dispatch(new ControlCameraSelectionClearClickedAction());
        Assert.False(vm.CanExposureControl);
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        Assert.True(vm.CanExposureControl);
        first.Dispose();
        WaitFor(() => !vm.CanExposureControl);
        Assert.Equal(string.Empty, vm.ShutterDisplayValue);
    }

    [Fact]
    public void ShootingModeButtonSetsTheCameraMode()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);
        Assert.True(vm.DoesManualModeSelected);

        vm.OnTvModeClicked.Execute();

        WaitFor(() => ExposureOf(store).CurrentShootingMode == ShootingMode.Tv);
        Assert.Equal("Tv", (string?)camera.Document()["Exposure"]!["CurrentShootingMode"]);
        Assert.True(vm.DoesTvModeSelected && !vm.DoesManualModeSelected);
    }

    [Fact]
    public void ExposureCompensationFollowsSliderAndButtons()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);

        // This slider passes the value itself, not an index. -1.5 plus one increment gives -1.25,
        // so the step here is 0.25.
        vm.OnExposureCompensationValueChanged.Execute(-1.5);
        WaitFor(() => vm.ExposureCompensationValue == -1.5);
        vm.OnExposureCompensationIncrementClicked.Execute();
        WaitFor(() => vm.ExposureCompensationValue == -1.25);
    }

    [Fact]
    public void GainModeListAndFreeValue()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);
        // With the starting gain increment, the list slider is shown and the free-value slider
        // hidden.
        Assert.True(vm.GainValueCountVisibility && !vm.GainValueVisibility);

        // The property is set before the command runs, as the toggle's two-way binding would set
        // it.
        vm.IsGainAutoSelected = true;
        vm.OnGainModeChanged.Execute(true);
        WaitFor(() => ExposureOf(store).CurrentGainMode == GainMode.Auto);
        // The list slider: index 1 is 0 dB, + takes the next list entry (3 dB).
        vm.OnGainValueCountChanged.Execute(1.0);
        WaitFor(() => vm.GainValue == 0 && vm.GainValueCount == 1);
        vm.OnGainValueCountIncrementClicked.Execute();
        WaitFor(() => vm.GainValue == 3 && vm.GainValueCount == 2);

        // Changing the increment to Fine on the camera swaps to the free-value slider. There a
        // click adds 1 dB, so 7.5 becomes 8.5.
        camera.Set("Exposure.CurrentGainIncrement", JsonValue.Create("Fine"));
        WaitFor(() => vm.GainValueVisibility && !vm.GainValueCountVisibility);
        vm.OnGainValueChanged.Execute(7.5);
        WaitFor(() => vm.GainValue == 7.5);
        vm.OnGainIncrementClicked.Execute();
        WaitFor(() => vm.GainValue == 8.5);
    }

    [Fact]
    public void IsoModeAndValueFromTheList()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        // Set before connecting, so the first reading already puts the panel in ISO rather than
        // gain.
        camera.Set("Exposure.CurrentIsoGainMode", JsonValue.Create("Iso"));
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);
        Assert.True(vm.IsoVisibility && !vm.GainVisibility);

        vm.IsIsoAutoSelected = true;
        vm.OnIsoModeChanged.Execute(true);
        WaitFor(() => ExposureOf(store).CurrentIsoMode == IsoMode.Auto);
        vm.OnIsoValueCountChanged.Execute(2.0);
        WaitFor(() => vm.IsoValueCountDisplayValue == "1250");
        vm.OnIsoValueCountIncrementClicked.Execute();
        WaitFor(() => vm.IsoValueCountDisplayValue == "1600" && vm.IsoValueCount == 3);
    }

    [Fact]
    public void IrisModeValueAndSteps()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);

        vm.IsIrisAutoSelected = true;
        vm.OnIrisModeChanged.Execute(true);
        WaitFor(() => ExposureOf(store).CurrentIrisMode == IrisMode.Auto);
        // The iris slider also takes an index: index 3 gives an IrisValue of 8 in the store.
        vm.OnIrisValueChanged.Execute(3.0);
        WaitFor(() => vm.IrisValueCount == 3 && ExposureOf(store).IrisValue == 8);

        // In T mode the T value list is stepped; past its end the camera is asked to shift.
        camera.Set("Exposure.CurrentIrisFTMode", JsonValue.Create("TValue"));
        camera.Set("Exposure.CanUseIrisTShift", JsonValue.Create(true));
        // Switching to T mode moves the index to 1 and prefixes the label with T.
        WaitFor(() => vm.IrisDisplayValue.StartsWith("T") && vm.IrisValueCount == 1);
        vm.OnIrisIncrementClicked.Execute();
        WaitFor(() => vm.IrisValueCount == 2);
        vm.OnIrisIncrementClicked.Execute();
        WaitFor(() => vm.IrisValueCount == 3);
        vm.OnIrisIncrementClicked.Execute();
        WaitFor(() => (string?)camera.Document()["IrisShift"] == "Increment");
        Assert.Equal(8.4, ExposureOf(store).IrisTValue);
    }

    [Fact]
    public void NdFilterModeAndValue()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);
        // The ND filter starts off.
        Assert.Equal("OFF", vm.NdFilterDisplayValue);

        vm.OnNdFilterModeChanged.Execute(true);
        WaitFor(() => vm.IsNdFilterAutoSelected);
        // Index 2 reads 1/16, and the next entry, index 3, reads 1/64.
        vm.OnNdFilterValueChanged.Execute(2.0);
        WaitFor(() => vm.NdFilterDisplayValue == "1/16");
        vm.OnNdFilterIncrementClicked.Execute();
        WaitFor(() => vm.NdFilterDisplayValue == "1/64" && vm.NdFilterValueCount == 3);
    }

    [Fact]
    public void ShutterModeSpeedAngleAndClearScan()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Connected(camera);
        var vm = new CameraOperationExposureViewModel(store);
        Control(store);
        // The order of the mode list is pinned, not just its members.
        Assert.Equal(new[] { ShutterSpeedMode.Auto, ShutterSpeedMode.Speed, ShutterSpeedMode.ClearScan, ShutterSpeedMode.Angle, ShutterSpeedMode.Off }, vm.ShutterSpeedModeList.Select(m => m.Mode));

        // From the starting 1/60, one increment gives 1/100. Index 0 of the speed list reads 1/50.
        vm.OnShutterIncrementClicked.Execute();
        WaitFor(() => vm.ShutterDisplayValue == "1/100");
        vm.OnShutterValueChanged.Execute(0.0);
        WaitFor(() => vm.ShutterDisplayValue == "1/50");

        vm.OnShutterSpeedModeSelectionChanged.Execute(ShutterSpeedMode.Angle);
        // Angle mode hides the speed slider and shows the angle slider.
        WaitFor(() => vm.AngleVisibility && !vm.ShutterSpeedVisibility && vm.CurrentShutterSpeedMode == ShutterSpeedMode.Angle);
        vm.OnAngleIncrementClicked.Execute();
        // One increment reaches index 3, so the angle starts at index 2. Index 0 is an angle of 45
        // in the store.
        WaitFor(() => vm.AngleValueCount == 3);
        vm.OnAngleValueChanged.Execute(0.0);
        WaitFor(() => vm.AngleValueCount == 0 && ExposureOf(store).AngleValue == 45);

        vm.OnShutterSpeedModeSelectionChanged.Execute(ShutterSpeedMode.ClearScan);
        WaitFor(() => vm.ClearScanVisibility && !vm.AngleVisibility);
        // Clear scan takes the value itself, not an index, and a decrement steps 100 to 99.
        vm.OnClearScanValueChanged.Execute(100.0);
        WaitFor(() => vm.ClearScanValue == 100);
        vm.OnClearScanDecrementClicked.Execute();
        WaitFor(() => vm.ClearScanValue == 99);
    }

    [Fact]
    public void DetailBaseIsoInfraredAndEnhancedNd()
    {
        var first = new CameraStandIn($"--mac {Mac}");
        var store = Connected(first);
        var detail = new CameraOperationExposureDetailViewModel(store);
        var exposure = new CameraOperationExposureViewModel(store);
        Control(store);
        Assert.True(detail.CanExposureDetailControl && detail.CanBaseIsoChange);
        // The base ISO list is compared by its Value strings, in order.
        Assert.Equal(new[] { "auto", "iso800_12db", "iso3200_12db", "iso12800_12db" }, detail.BaseIsoList.Select(i => i.Value));
        Assert.False(detail.IsInfraredOnSelected);
        // The camera goes silent, then answers again on the same address.
        first.Dispose();
        // Losing the camera disables the detail controls. The program reconnects to the same
        // address without the test registering the camera again.
        WaitFor(() => !detail.CanInfraredModeChange);
        using var camera = new CameraStandIn($"--mac {Mac}", first.Host, first.Port);
        WaitFor(() => detail.CanInfraredModeChange && detail.CanEnhancedNdFilterModeChange);

        // The detail commands are nullable properties, hence the null-forgiving calls.
        detail.OnBaseIsoChanged!.Execute("iso3200_12db");
        WaitFor(() => detail.CurrentBaseIso == "iso3200_12db");
        detail.IsInfraredOnSelected = true;
        detail.OnInfraredModeChanged!.Execute(true);
        WaitFor(() => store.GetState().InformationState.CameraInformationTable[Mac].InfraredMode.Entity == InfraredState.On);
        Assert.True(detail.IsInfraredOnSelected);
        // Enhanced ND scales the exposure panel's ND labels by 3200 %: OFF reads 1/32.
        detail.OnEnhancedNdFilterModeChanged!.Execute(true);
        WaitFor(() => detail.IsEnhancedNdFilterOnSelected && exposure.NdFilterDisplayValue == "1/32");
        Assert.Equal(3200, (int)camera.Document()["EnhancedNdFilterValue"]!);
    }

    private static IStore<State> Connected(CameraStandIn camera)
    {
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        return store;
    }

    /// <summary>
    /// Makes the class's MAC the single controlled camera.
    /// </summary>
    private static void Control(IStore<State> store)
    {
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
    }

    /// <summary>
    /// The null-forgiving Entity assumes the camera's exposure reading has already arrived.
    /// </summary>
    private static Exposure ExposureOf(IStore<State> store)
    {
        return store.GetState().InformationState.CameraInformationTable[Mac].Exposure.Entity!;
    }
}
