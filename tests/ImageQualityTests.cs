using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using Redux;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// The white balance, colour matrix and image detail panels against the camera stand-in. The
/// white balance view model needs WPF (collection synchronisation) and cannot load here: its tests
/// dispatch what it dispatches and assert the store and the stand-in.
/// </summary>
public class ImageQualityTests
{
    private const string Mac = "00-1A-2B-3C-4D-5E";

    private static CameraStandIn Camera() => new($"--mac {Mac}");

    /// <summary>Registers the camera and makes it the single controlled camera.</summary>
    private static void Control(IStore<State> store, CameraStandIn camera)
    {
        Connect(store, camera, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
    }

    /// <summary>
    /// Looking the camera up by Mac assumes Control has already registered it.
    /// </summary>
    private static CameraInformation Information(IStore<State> store) => store.GetState().InformationState.CameraInformationTable[Mac];

    /// <summary>
    /// The null-forgiving Entity assumes the white balance reading has arrived.
    /// </summary>
    private static WhiteBalance WhiteBalance(IStore<State> store) => Information(store).WhiteBalance.Entity!;

    [Fact]
    public void WhiteBalanceReadingsReachTheStore()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        // These readings are checked right after Control without waiting, so they must already be
        // in the store when it returns.
        var information = Information(store);
        var whiteBalance = information.WhiteBalance.Entity!;
        Assert.Equal(InfraredState.Off, information.InfraredMode.Entity);
        Assert.True(information.CanUseWhiteBalanceCC.Entity);
        Assert.Contains(WhiteBalanceMode.SetB, whiteBalance.WhiteBalanceModeList);
        // The current colour temperature must be one of the listed values, and the colour
        // compensation range needs Min below Max.
        Assert.Contains(whiteBalance.ColorTemperatureValue, whiteBalance.ColorTemperatureValueList);
        Assert.True(whiteBalance.CanUseRBGain);
        Assert.True(whiteBalance.KelvinCCValue.Min < whiteBalance.KelvinCCValue.Max);
    }

    [Fact]
    public void WhiteBalanceModeIsSetOnTheCamera()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        store.Dispatch(new WhiteBalanceModeChangedAction { Mode = WhiteBalanceMode.Tungsten });

        WaitFor(() => WhiteBalance(store).WhiteBalanceMode == WhiteBalanceMode.Tungsten);
        Assert.Equal("Tungsten", (string?)camera.Document()["WhiteBalance"]!["WhiteBalanceMode"]);
    }

    [Fact]
    public void OneshotWhiteBalanceReachesTheCamera()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        store.Dispatch(new OneshotWhiteBalanceButtonClickedAction { Mode = WhiteBalanceMode.SetA });

        WaitFor(() => (string?)camera.Document()["OneshotWhiteBalance"] == "SetA");
    }

    [Fact]
    public void ColorTemperatureIsSetOnTheCamera()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        store.Dispatch(new ColorTemperatureChangedAction { Value = 3200 });

        WaitFor(() => WhiteBalance(store).ColorTemperatureValue == 3200);
    }

    [Fact]
    public void RAndBGainsAreSetTogether()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        // Both gains travel in one action and are checked together as a pair.
        store.Dispatch(new WhiteBalanceRBGainChangedAction { RGainValue = 5, BGainValue = -3 });

        WaitFor(() => (WhiteBalance(store).RGain.Value, WhiteBalance(store).BGain.Value) == (5, -3));
    }

    [Fact]
    public void ColorCompensationIsSetOnTheCamera()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        store.Dispatch(new WhiteBalanceCCChangedAction { Value = -4 });

        WaitFor(() => WhiteBalance(store).KelvinCCValue.Value == -4);
    }

    [Fact]
    public void AWBLockIsSetOnTheCamera()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        Control(store, camera);

        // The full name is spelled out because WhiteBalance, inside this class, is also the helper
        // method.
        store.Dispatch(new AWBLockChangedAction { Value = Models.States.WhiteBalance.AWBLock.On });

        WaitFor(() => WhiteBalance(store).AWBLockValue == Models.States.WhiteBalance.AWBLock.On);
    }

    [Fact]
    public void ColorMatrixShowsTheCameraGainsAndSetsThem()
    {
        // Has no using declaration because it is stopped at the end of the test.
        var camera = Camera();
        // The G gain is made unusable before connecting, so its label is empty and its slider
        // disabled from the first reading.
        camera.Set("WBColorMatrix.CanUseGGain", false);
        var store = Stores.CreateStore();
        var panel = new CameraOperationWBColorMatrixViewModel(store);
        Control(store, camera);
        Assert.Equal(("0", string.Empty), (panel.WhiteBalanceRGainCurrentDisplayValue, panel.WhiteBalanceGGainCurrentDisplayValue));
        Assert.False(panel.CanWhiteBalanceGGainCurrentValueChange);

        // The command takes no argument and sends the property value set just before it.
        panel.WhiteBalanceBGainCurrentValue = 12;
        panel.OnWhiteBalanceBGainValueChanged.Execute();

        WaitFor(() => panel.WhiteBalanceBGainCurrentDisplayValue == "12");
        // Dispatching the same MAC again leaves the panel blank, as with no controlled camera, and
        // a further dispatch makes it usable again. The dispatch inside Control was the first.
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        Assert.Equal(string.Empty, panel.WhiteBalanceBGainCurrentDisplayValue);
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        Assert.True(panel.CanWhiteBalanceRGainCurrentValueChange);
        camera.Dispose();
        // Once the camera is unreachable, the R slider disables and the B label empties.
        WaitFor(() => !panel.CanWhiteBalanceRGainCurrentValueChange && panel.WhiteBalanceBGainCurrentDisplayValue == string.Empty);
    }

    [Fact]
    public void SharpnessLevelAndLimitAreSet()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        var panel = new CameraOperationImageDetailViewModel(store);
        Control(store, camera);

        // Each value is set before its command, and the labels show the values as text once the
        // camera answers.
        panel.SharpnessLevelCurrentValue = 10;
        panel.OnSharpnessLevelValueChanged.Execute();
        WaitFor(() => panel.SharpnessLevelCurrentDisplayValue == "10");
        panel.SharpnessLimitCurrentValue = 1;
        panel.OnSharpnessLimitValueChanged.Execute();
        WaitFor(() => panel.SharpnessLimitCurrentDisplayValue == "1");
    }

    [Fact]
    public void BlackPedestalRedAndBlueAreSet()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        var panel = new CameraOperationImageDetailViewModel(store);
        Control(store, camera);

        // Three values are sent in a row, and they are checked together once all three answers are
        // in.
        panel.BlackMasterPedestalCurrentValue = 20;
        panel.OnBlackMasterPedestalValueChanged.Execute();
        panel.BlackMasterBlackRedCurrentValue = -5;
        panel.OnBlackMasterBlackRedValueChanged.Execute();
        panel.BlackMasterBlackBlueCurrentValue = 7;
        panel.OnBlackMasterBlackBlueValueChanged.Execute();

        WaitFor(() => (panel.BlackMasterPedestalCurrentDisplayValue, panel.BlackMasterBlackRedCurrentDisplayValue, panel.BlackMasterBlackBlueCurrentDisplayValue) == ("20", "-5", "7"));
    }

    [Fact]
    public void BlackGammaLevelRangeAndPointAreSet()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        var panel = new CameraOperationImageDetailViewModel(store);
        Control(store, camera);

        // The same set-then-command sequence is used for all three, and the wait ends only when
        // every label shows its value.
        panel.BlackGammaLebelCurrentValue = -3;
        panel.OnBlackGammaLebelValueChanged.Execute();
        panel.BlackGammaRangeCurrentValue = 3;
        panel.OnBlackGammaRangeValueChanged.Execute();
        panel.BlackGammaPointCurrentValue = 40;
        panel.OnBlackGammaPointValueChanged.Execute();

        WaitFor(() => (panel.BlackGammaLebelCurrentDisplayValue, panel.BlackGammaRangeCurrentDisplayValue, panel.BlackGammaPointCurrentDisplayValue) == ("-3", "3", "40"));
    }

    [Fact]
    public void KneeValuesAndSwitchesAreSet()
    {
        using var camera = Camera();
        var store = Stores.CreateStore();
        var panel = new CameraOperationImageDetailViewModel(store);
        Control(store, camera);

        // Slope, point and saturation are sent the same way, each followed by its own command.
        panel.KneeSlopeCurrentValue = 2;
        panel.OnKneeSlopeValueChanged.Execute();
        panel.KneePointCurrentValue = 100;
        panel.OnKneePointValueChanged.Execute();
        panel.KneeSaturationCurrentValue = -1;
        panel.OnKneeSaturationValueChanged.Execute();
        WaitFor(() => (panel.KneeSlopeCurrentDisplayValue, panel.KneePointCurrentDisplayValue, panel.KneeSaturationCurrentDisplayValue) == ("2", "100", "-1"));

        // The toggle's two-way binding sets the property before its command runs. Here the camera's
        // answer may come in before the command puts the toggle back (the program takes answers on
        // the UI thread), so what the answer alone sets is asserted.
        panel.IsKneeAutomaticSelected = true;
        panel.OnKneeAutomaticChanged.Execute(true);
        // Automatic knee blanks the slope label and disables the point slider, while saturation
        // keeps its -1.
        WaitFor(() => panel.KneeSlopeCurrentDisplayValue == string.Empty);
        Assert.Equal(("-1", false), (panel.KneeSaturationCurrentDisplayValue, panel.CanKneePointCurrentValueChange));

        panel.IsKneeActiveSelected = false;
        // Switching knee off blanks the saturation label and also disables the automatic toggle.
        panel.OnKneeActiveChanged.Execute(false);
        WaitFor(() => panel.KneeSaturationCurrentDisplayValue == string.Empty);
        Assert.False(panel.CanKneeAutomaticChange);
    }
}
