/*
 * Checks that CameraImageListViewModel lays out the group's cameras for the chosen display type
 * and fetches frames only for the cameras shown. The layout choice goes through the store, the
 * view model rebuilds its slot list from it, and each slot's video status follows its
 * CameraStandIn's answers.
 */
using System.Linq;
using MultiCameraController.Models;
using MultiCameraController.Models.States;
using MultiCameraController.ViewModels;
using static MultiCameraController.Tests.CameraRegistrationTests;

namespace MultiCameraController.Tests;

/// <summary>
/// The image wall through its view model and the store, against camera stand-ins.
/// </summary>
public class VideoWallTests
{
    [Fact]
    public void LayoutChoicePlacesTheGroupsCamerasWithTheirFrames()
    {
        // Not under using because the test disposes it itself to make it stop answering.
        var first = new CameraStandIn("--mac 00-00-00-00-00-01");
        using var second = new CameraStandIn("--mac 00-00-00-00-00-02", "127.0.0.2");
        var store = Stores.CreateStore();
        Connect(store, first, "admin");
        Connect(store, second, "admin");
        var wall = new CameraImageListViewModel(store);
        (int, int, int, int) Place(int order) => (wall.ImageList[order].Layout.Row, wall.ImageList[order].Layout.Column, wall.ImageList[order].Layout.RowSpan, wall.ImageList[order].Layout.ColumnSpan);

        // The starting layout has nine slots; the second camera takes slot 1 at row 0, column 2,
        // spanning two rows and two columns.
        Assert.Equal(9, wall.ImageList.Count);
        Assert.Equal(("00-00-00-00-00-02", (0, 2, 2, 2)), (wall.ImageList[1].MacAddress, Place(1)));
        WaitFor(() => wall.ImageList[0].VideoStatus == VideoStatus.Video && wall.ImageList[1].VideoStatus == VideoStatus.Video);
        // Slot 2 has no camera, so its status stays Unset.
        Assert.Equal(VideoStatus.Unset, wall.ImageList[2].VideoStatus);

        wall.OnDisplayTypeButtonClicked.Execute(ImageDisplayType.L1S5);
        Assert.Equal(ImageDisplayType.L1S5, store.GetState().ApplicationState.DisplayType.Entity);
        // L1S5 gives six slots: a 4 by 4 slot at the top left, then the second camera's 2 by 2
        // slot at column 4.
        Assert.Equal((6, (0, 0, 4, 4), (0, 4, 2, 2)), (wall.ImageList.Count, Place(0), Place(1)));
        Assert.NotEmpty(wall.ImageList[1].Video!.Frame);

        // Only the shown cameras' frames are fetched; a camera that stops answering is shown so.
        wall.OnDisplayTypeButtonClicked.Execute(ImageDisplayType.D1x1);
        // With one slot the store keeps a single image entry, so only the first camera's frames
        // are fetched.
        WaitFor(() => store.GetState().VideoState.ImageList.Entity!.Count == 1);
        first.Dispose();
        // Once the first camera stops answering, its single slot shows Unconnected.
        WaitFor(() => wall.ImageList.Single().VideoStatus == VideoStatus.Unconnected);
    }
}
