using System.Linq;
using System.Text.Json.Nodes;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using Redux;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// The focus, custom picture, recording, assign button and wiper panels through their view models
/// and the program's store, against the camera stand-in.
/// </summary>
public class FocusTests
{
    private const string Mac = "00-00-00-00-00-01";

    [Fact]
    public void FocusControlsReachTheCameraAndShowWhatItReports()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        var vm = new CameraOperationFocusViewModel(store);
        Control(store, camera);
        // The panel turns usable only after the first reading from the camera.
        WaitFor(() => vm.CanControl);

        vm.OnFocusDetectFaceaeChanged.Execute(true);
        WaitFor(() => vm.IsFocusDetectFaceaeOnSelected);
        vm.OnFocusDetectEyeChanged.Execute(true);
        WaitFor(() => vm.IsFocusDetectEyeOnSelected);
        vm.OnFocusTargetButtonClicked.Execute(FocusTargetAction.Next);
        WaitFor(() => Value(camera, "FocusTarget") == "Next");
        vm.OnAutoFocusLockChanged.Execute(true);
        WaitFor(() => vm.IsAutoFocusLockOnSelected);

        Assert.Equal(("On", "On", "On"), (Value(camera, "FocusDetectFaceae"), Value(camera, "FocusDetectEye"), Value(camera, "AutoFocusLock")));
        // A control follows what the camera reports usable.
        camera.Set("CanUseAutoFocusLock", false);
        WaitFor(() => !vm.CanAutoFocusLockChange);
        // Only the auto focus lock switch is disabled, while the focus target button stays usable.
        Assert.True(vm.CanClickFocusTargetButton);
    }

    [Fact]
    public void OneshotAutoFocusGoesToEveryControlledCamera()
    {
        using var first = new CameraStandIn($"--mac {Mac}");
        using var second = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, first, "admin");
        Connect(store, second, "admin");
        store.Dispatch(new AllControlCameraSelectionSelectedAction());

        store.Dispatch(new OneshotAutoFocusButtonClickedAction());

        WaitFor(() => first.Document()["OneshotAutoFocus"] != null && second.Document()["OneshotAutoFocus"] != null);
    }

    [Fact]
    public void CustomPictureListSelectionAndProtectFollowTheCamera()
    {
        var first = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        var vm = new CameraOperationCustomPictureViewModel(store);
        Control(store, first);
        WaitFor(() => vm.CustomPictureList.Count == 3);
        // The camera goes silent, then answers again on the same address.
        first.Dispose();
        // The list empties while the camera is unreachable and fills again once it answers.
        WaitFor(() => vm.CustomPictureList.Count == 0);
        using var camera = new CameraStandIn($"--mac {Mac}", first.Host, first.Port);
        WaitFor(() => vm.CustomPictureList.Count == 3);
        // Each preset shows as number, name and protect flag, and only preset 3 starts protected.
        Assert.Equal(new[] { "1 Standard False", "2 Landscape False", "3 Custom True" }, vm.CustomPictureList.Select(p => $"{p.Number} {p.Name} {p.IsProtect}"));
        Assert.Equal(1, vm.CurrentCustomPictureValue);

        vm.OnCustomPictureSelectionChanged.Execute(2);
        WaitFor(() => vm.CurrentCustomPictureValue == 2);
        vm.OnProtectChanged.Execute(true);
        WaitFor(() => vm.IsProtectOnSelected);

        Assert.True(vm.CustomPictureList.Single(p => p.Number == 2).IsProtect);
        Assert.Equal("On", (string?)camera.Document()["CustomPicture"]!["CustomPictureList"]![1]!["Protect"]);
        // A preset deleted on the camera leaves the list.
        camera.Set("CustomPicture.CustomPictureList", JsonNode.Parse("[{\"Number\":1,\"Name\":\"Standard\",\"Protect\":\"Off\",\"CanUseProtect\":true}]"));
        WaitFor(() => vm.CustomPictureList.Count == 1);
    }

    [Fact]
    public void RecordingStartsAndStopsOnTheControlledCamerasThatCanRecord()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        using var other = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        // The second camera reports that it cannot record, so it must get neither start nor stop.
        other.Set("CanUseMediaRecording", false);
        var store = Stores.CreateStore();
        var vm = new CameraOperationMediaRecordingViewModel(store);
        Connect(store, camera, "admin");
        Connect(store, other, "admin");
        store.Dispatch(new AllControlCameraSelectionSelectedAction());
        // With both cameras controlled, Start still becomes usable.
        WaitFor(() => vm.CanRecordStart);

        vm.OnRecordButtonClicked.Execute();
        WaitFor(() => camera.Document()["RecordStart"] != null);
        // The camera reports that it records.
        camera.Set("MediaRecording.CurrentRecState", "On");
        // Stop turns usable and Start unusable only from the camera's reported state, not from the
        // click itself.
        WaitFor(() => vm.CanRecordStop && !vm.CanRecordStart);
        vm.OnStopButtonClicked.Execute();
        WaitFor(() => camera.Document()["RecordStop"] != null);

        // Neither command reached the camera that cannot record.
        Assert.Null(other.Document()["RecordStart"]);
        Assert.Null(other.Document()["RecordStop"]);
    }

    [Fact]
    public void RecordingCommandToggleReachesTheCamera()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        // Set before connecting, so the first reading already carries the Pre recording mode. The
        // test then waits for the toggle to become usable.
        camera.Set("RecordingMode", "Pre");
        var store = Stores.CreateStore();
        var vm = new CameraOperationMediaRecordingViewModel(store);
        Control(store, camera);
        WaitFor(() => vm.CanRecordingCommandChange);

        vm.OnRecordingCommandChanged.Execute(true);

        WaitFor(() => vm.IsRecordingCommandOnSelected);
        Assert.Equal("On", Value(camera, "RecordingCommand"));
    }

    [Fact]
    public void AssignButtonsRunTheirFunctionAndThePopupNamesThem()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        // A maximum of 3 enables buttons 1 to 3, so button 4 stays disabled and its label empty.
        camera.Set("AssignButton.Max", 3);
        var store = Stores.CreateStore();
        var vm = new CameraOperationAssignButtonViewModel(store);
        Control(store, camera);
        WaitFor(() => vm.CanControl);

        vm.OnAssignButtonClicked.Execute("2");
        vm.OnShowFuncDisplayClicked.Execute();

        WaitFor(() => camera.Document()["AssignButtonExecute"] != null);
        Assert.Equal(2, (int)camera.Document()["AssignButtonExecute"]!);
        Assert.Equal((true, true, false), (vm.IsVisibleFuncDisplay, vm.CanClickAssignButton3, vm.CanClickAssignButton4));
        // Each popup label is the button number in parentheses followed by the name looked up in
        // AssignFunctionName.NameTable.
        Assert.Equal("(1)" + AssignFunctionName.NameTable["One-Shot AF"], vm.FuncDisplayAssignButton1);
        Assert.Equal(string.Empty, vm.FuncDisplayAssignButton4);
        // A mouse wheel over the popup closes it.
        vm.OnAssignFuncDisplayPopupPreviewMouseWheel.Execute();
        Assert.False(vm.IsVisibleFuncDisplay);
    }

    [Fact]
    public void WiperRunsWhileTheCameraReportsIt()
    {
        // Has no using declaration because it is stopped at the end to show the panel disabling.
        var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        var vm = new CameraOperationOtherFunctionViewModel(store);
        Control(store, camera);
        WaitFor(() => vm.CanWiperControl);

        vm.OnWiperButtonClicked.Execute();

        WaitFor(() => camera.Document()["WiperExecute"] != null);
        // Wiper availability follows the camera's CanUseWiper in both directions.
        camera.Set("CanUseWiper", false);
        WaitFor(() => !vm.CanWiperControl);
        camera.Set("CanUseWiper", true);
        WaitFor(() => vm.CanWiperControl);
        camera.Dispose();
        WaitFor(() => !vm.CanWiperControl);
    }

    /// <summary>
    /// Registers the camera and makes it the one controlled camera.
    /// </summary>
    private static void Control(IStore<State> store, CameraStandIn camera)
    {
        Connect(store, camera, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
    }

    private static string? Value(CameraStandIn camera, string name)
    {
        // The cast gives null when the key is absent, which is how the assertions tell that a
        // command has not arrived.
        return (string?)camera.Document()[name];
    }
}
