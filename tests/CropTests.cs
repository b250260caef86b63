/*
 * These tests exercise the crop panels through CameraOperationCropViewModel and
 * CameraOperationAddonCropViewModel against a CameraStandIn process. They also check that the
 * actions dispatched by the trace-config image reach that camera. Each test registers the camera
 * and makes it controlled, either directly or through Controlled. It then checks the panel, the
 * store and the camera's own document (read over HTTP), which the store catches up with on its
 * periodic reads. Values the camera changes on its own are awaited with WaitFor, while panel and
 * store changes caused by a dispatch are asserted at once.
 */
using System.Collections.Generic;
using System.IO;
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
/// The crop panels (basic and add-on) through their view models, and what the trace-config
/// image dialog dispatches (its view model holds WPF types), against the camera stand-in.
/// </summary>
public class CropTests
{
    /// <summary>
    /// This is the MAC given to the camera process and to every action that names the camera.
    /// </summary>
    private const string Mac = "00-00-00-00-00-09";

    /// <summary>
    /// A store with the stand-in registered and controlled.
    /// </summary>
    private static IStore<State> Controlled(CameraStandIn camera)
    {
        // Connect waits until the camera is listed. As the only camera, it is then toggled to
        // controlled by one selection click.
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        return store;
    }

    [Fact]
    public void PanelsShowTheControlledCamerasCropsAndClearOtherwise()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Stores.CreateStore();
        Connect(store, camera, "admin");
        var basic = new CameraOperationCropViewModel(store);
        var addon = new CameraOperationAddonCropViewModel(store);
        // The panels are built before any camera is controlled, so CanControl starts false. The
        // next dispatch must update both panels.
        Assert.False(basic.CanControl);

        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });

        foreach (var shown in new[] { (basic.CanControl, basic.CurrentOutput1OutputSourceCrop, basic.IsCheckedTargetCrop1, basic.CropScaleCurrentValue, basic.CropScaleMaxValue),
            (addon.CanControl, addon.CurrentOutput1OutputSourceCrop, addon.IsCheckedTargetCrop1, addon.CropScaleCurrentValue, addon.CropScaleMaxValue) })
        {
            // Both panels must show the same thing: output 1 on Overview, crop 1 targeted, and
            // scale 2.0 out of a maximum of 4.0.
            Assert.Equal((true, OutputSourceCrop.Overview, true, 2.0, 4.0), shown);
        }

        Assert.NotEmpty(basic.Output1Name.Trim());
        Assert.Equal(basic.Output2Name, addon.Output2Name);

        // Output 2 offers exactly three sources, in the order Overview, Crop1, Crop2.
        Assert.Equal(new[] { OutputSourceCrop.Overview, OutputSourceCrop.Crop1, OutputSourceCrop.Crop2 }, basic.Output2OutputSourceCropList.Select(i => i.Value));

        // Colour bars make the crops unusable; releasing the camera clears the panel.
        camera.Set("ColorbarMode", true);
        // The colour-bar change is made on the camera, so the panels only learn of it from a later
        // read, hence the wait.
        WaitFor(() => !basic.CanControl && !addon.CanControl);
        camera.Set("ColorbarMode", false);
        WaitFor(() => basic.CanControl);
        // A second click on the only controlled camera releases it, and the panel is expected to
        // clear at once: empty name and a maximum of 0.
        store.Dispatch(new SelectedCameraControlChangedAction { MacAddress = Mac });
        Assert.Equal((false, string.Empty, 0.0), (addon.CanControl, addon.Output1Name, addon.CropScaleMaxValue));
    }

    [Fact]
    public void OutputSourceReachesTheCamera()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var panel = new CameraOperationCropViewModel(Controlled(camera));

        // The command takes the source as its parameter. The panel follows once the camera's value
        // is read back, and the camera records it under output key "2".
        panel.OnOutput2SelectionChanged.Execute(OutputSourceCrop.Crop1);

        WaitFor(() => panel.CurrentOutput2OutputSourceCrop == OutputSourceCrop.Crop1);
        Assert.Equal("Crop1", (string?)camera.Document()["CurrentOutputSourceCropList"]!["2"]);
    }

    [Fact]
    public void TargetAndShownCropFollowTheClicks()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Controlled(camera);
        var panel = new CameraOperationAddonCropViewModel(store);

        // The target is passed as the string "2". The scale then shows crop 2's value, 4.0.
        panel.OnTargetCropButtonClicked.Execute("2");
        Assert.Equal((false, true, 4.0), (panel.IsCheckedTargetCrop1, panel.IsCheckedTargetCrop2, panel.CropScaleCurrentValue));

        panel.IsVisibleCropOnSelected2 = false;
        // Once crop 2 is hidden, its target button is disabled and the slider is locked, but its
        // visibility toggle stays enabled.
        panel.OnIsVisibleCropChanged.Execute("2");

        Assert.False(store.GetState().ApplicationState.CropOperationList.Entity!.Single().IsVisibleCrop2);
        Assert.Equal((false, true, false), (panel.IsEnabledTargetCrop2, panel.IsEnabledVisibleToggleTargetCrop2, panel.CanCropScaleCurrentValueChange));
    }

    [Fact]
    public void SliderIsLiveWhileDraggedSentOnReleaseAndFollowsAResizeOnTheImage()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Controlled(camera);
        var panel = new CameraOperationCropViewModel(store);

        // During a drag, Changing only puts the live value into CurrentCropSliderOperation with
        // IsChanging set. Changed, on release, is what sends the value to the camera.
        panel.OnStartMouseMoveSlider.Execute();
        panel.CropScaleCurrentValue = 4.0;
        panel.OnCropScaleCurrentValueChanging.Execute();
        var live = store.GetState().ApplicationState.CurrentCropSliderOperation.Entity!;
        Assert.Equal((TargetCrop.Crop1, 4.0, true), (live.SelectedTargetCrop, live.Scale, live.IsChanging));
        panel.OnCropScaleCurrentValueChanged.Execute(4.0);

        // The expected width fits WidthMax divided by the scale, as crop 2 reports it below: 10000
        // / 4.0 = 2500, which is also WidthMin, so 4.0 is the maximum scale. The second wait is
        // for the store's own read-back.
        WaitFor(() => (int?)camera.Document()["CropList"]!["1"]!["Width"] == 2500);
        WaitFor(() => store.GetState().InformationState.CameraInformationTable[Mac].CropList.Entity![1].Width == 2500);

        // A resize on the image reaches the panel at once, shown as "1.5", while the maximum stays
        // at 4.0.
        store.Dispatch(new CropSizeChangeOperationAction { Scale = 1.5 });
        Assert.Equal(("1.5", 4.0), (panel.CropScaleCurrentDisplayValue, panel.CropScaleMaxValue));
    }

    /// <summary>
    /// What the trace-config image dispatches on clicks, drags and resizes reaches the camera.
    /// </summary>
    [Fact]
    public void ImageClicksReachTheCamera()
    {
        using var camera = new CameraStandIn($"--mac {Mac}");
        var store = Controlled(camera);

        store.Dispatch(new CropPositionChangeAction { MacAddress = Mac, SelectedTargetCrop = TargetCrop.Crop2, CenterX = 3000, CenterY = 4000 });
        store.Dispatch(new CropChangeAction { MacAddress = Mac, SelectedTargetCrop = TargetCrop.Crop1, CenterX = 6000, CenterY = 7000, Width = 3000 });
        store.Dispatch(new TouchFocusClickedAction { MacAddress = Mac, XPosition = 100, YPosition = 200 });
        store.Dispatch(new StartFocusTrackingClickedAction { MacAddress = Mac, XPosition = 300, YPosition = 400, FocusDetectMode = FocusDetectState.PeopleCatch });
        store.Dispatch(new StopFocusTrackingClickedAction { MacAddress = Mac });
        store.Dispatch(new FocusGuideClickedAction { MacAddress = Mac, XPosition = 500, YPosition = 600 });

        // Each dispatch sends on its own, so the commands may land in any order; each waits for its last.
        WaitFor(() => camera.Document() is var d && (int?)d["CropList"]!["1"]!["Width"] == 3000 && (int?)d["CropList"]!["2"]!["CenterY"] == 4000
            && new[] { "TouchFocus", "StartFocusTracking", "StopFocusTracking", "FocusGuide" }.All(name => d[name] != null));
        var document = camera.Document();
        // A position change moves only the centre; crop 2 keeps its width of 2500 and its limits.
        Assert.Equal("{\"IsFixed\":false,\"CenterX\":3000,\"CenterY\":4000,\"Width\":2500,\"WidthMax\":10000,\"WidthMin\":2500}", document["CropList"]!["2"]!.ToJsonString());
        Assert.Equal((6000, 7000, 3000), ((int)document["CropList"]!["1"]!["CenterX"]!, (int)document["CropList"]!["1"]!["CenterY"]!, (int)document["CropList"]!["1"]!["Width"]!));
        Assert.Equal("{\"XPosition\":100,\"YPosition\":200}", document["TouchFocus"]!.ToJsonString());
        Assert.Equal("{\"XPosition\":300,\"YPosition\":400,\"FocusDetectMode\":\"PeopleCatch\"}", document["StartFocusTracking"]!.ToJsonString());
        // Stopping focus tracking is recorded on the camera as true, not as coordinates.
        Assert.True((bool)document["StopFocusTracking"]!);
        Assert.Equal("{\"XPosition\":500,\"YPosition\":600}", document["FocusGuide"]!.ToJsonString());
    }

    /// <summary>
    /// The frame fetch: the controlled camera's frame and metadata come into the store; a camera
    /// that stops answering is reported Unconnected.
    /// </summary>
    [Fact]
    public void FrameAndMetaDataOfTheControlledCameraReachTheStore()
    {
        // There is no using here because the camera is killed at the end to check the Unconnected
        // state.
        var camera = new CameraStandIn($"--mac {Mac}");
        var store = Controlled(camera);
        // These metadata are set on the camera itself, and the store is expected to pick them up
        // through the frame fetch.
        camera.Set("MetaData", JsonNode.Parse("{\"FGuideObjects\":[{\"Status\":true,\"RectanglCoordinate\":{\"XPosition\":1,\"YPosition\":2,\"Width\":3,\"Height\":4},\"Angle\":5,\"Dir\":\"Far\",\"Level\":\"OutFocus\"}]}"));

        WaitFor(() => store.GetState().MetaDataState.MetaDataTable.GetValueOrDefault(Mac)?.MetaData.Entity?.FGuideObjects != null);
        var video = store.GetState().VideoState.ImageList.Entity!.Single();
        var blank = File.ReadAllBytes(Path.Combine(CameraStandIn.RepositoryRoot(), "stubs", "Camera", "blank.png"));
        Assert.Equal((Mac, FetchState.Fetching), (video.MacAddress, video.State));
        // The fetched frame must be byte for byte the blank.png that the camera process serves.
        Assert.Equal(blank, video.Frame);
        var guide = store.GetState().MetaDataState.MetaDataTable[Mac].MetaData.Entity!.FGuideObjects!.Single();
        Assert.Equal((3, MetaData.GuideDirection.Far, MetaData.DirectionLevel.OutFocus), (guide.RectanglCoordinate.Width, guide.Dir, guide.Level));

        camera.Dispose();
        // After the camera is killed, the controlled camera's image entry must change from
        // Fetching to Unconnected.
        WaitFor(() => store.GetState().VideoState.ImageList.Entity!.Single().State == FetchState.Unconnected);
    }
}
