/*
 * Builds the image wall's tiles from the store and keeps them current. Two subscriptions split the
 * work: an ApplicationState change rebuilds the whole tile list, but only when the display type,
 * group list or camera list is flagged as changed, while a VideoState change only refreshes the
 * frames and statuses of the tiles already shown. The constructor builds the list once, so the
 * wall shows before any state change arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Prism.Commands;
using Prism.Mvvm;
using Redux;

namespace MultiCameraController.ViewModels;

/// <summary>
/// The image wall: a tile per slot of the chosen layout, each showing the selected group's camera
/// of that order with its latest frame.
/// </summary>
public class CameraImageListViewModel : BindableBase
{
    private readonly IStore<State> _store;
    private List<CameraImageListItem> _imageList = new();
    private DelegateCommand<ImageDisplayType?>? _onDisplayTypeButtonClicked;

    public CameraImageListViewModel(IStore<State> store)
    {
        _store = store;
        // An anonymous key is equal when its slice is equal by the slice's own Equals, so a
        // dispatch that leaves ApplicationState equal reaches neither handler.
        _store.DistinctUntilChanged(state => new { state.ApplicationState }).Subscribe(_ => StateChanged());
        _store.DistinctUntilChanged(state => new { state.VideoState }).Subscribe(_ => VideoStateChanged());
        UpdateImageList();
    }

    public List<CameraImageListItem> ImageList
    {
        get => _imageList;
        set => SetProperty(ref _imageList, value);
    }

    public DelegateCommand<ImageDisplayType?> OnDisplayTypeButtonClicked =>
        _onDisplayTypeButtonClicked ??= new DelegateCommand<ImageDisplayType?>(type =>
        {
            // A null parameter dispatches nothing.
            if (type != null)
            {
                _store.Dispatch(new DisplayTypeButtonClickedAction { DisplayType = type.Value });
            }
        });

    private void StateChanged()
    {
        var state = _store.GetState().ApplicationState;
        // Only these three slices shape the tiles; any other ApplicationState change leaves the
        // list alone.
        if (state.DisplayType.IsChanged || state.GroupList.IsChanged || state.CameraList.IsChanged)
        {
            UpdateImageList();
        }
    }

    private void VideoStateChanged()
    {
        if (_store.GetState().VideoState.ImageList.IsChanged)
        {
            // Frames are set on the existing tiles through their notifying properties, so the list
            // itself is not replaced.
            UpdateVideos(ImageList);
        }
    }

    /// <summary>
    /// Lays the tiles out anew: tile N holds the selected group's camera of order N.
    /// </summary>
    private void UpdateImageList()
    {
        var state = _store.GetState().ApplicationState;
        // Exactly one group must be selected, since Single throws otherwise.
        var groupCameras = state.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList;
        VideoLayoutManager.Instance.LayoutType = state.DisplayType.Entity;
        var imageList = VideoLayoutManager.Instance.Layouts.Select((layout, order) =>
        {
            // The layout's position is the camera order. For example, the third layout (order 2)
            // takes the group camera with Order 2, and no such camera leaves an empty MacAddress,
            // which marks an empty slot.
            var macAddress = groupCameras.FirstOrDefault(c => c.Order == order)?.MacAddress ?? string.Empty;
            return new CameraImageListItem
            {
                Layout = layout,
                MacAddress = macAddress,
                CameraName = state.CameraList.Entity!.FirstOrDefault(c => c.MacAddress == macAddress)?.CameraName ?? string.Empty,
            };
        }).ToList();
        // Frames are filled before the list is assigned, so the view gets complete tiles in one
        // notification.
        UpdateVideos(imageList);
        ImageList = imageList;
    }

    /// <summary>
    /// Gives each tile its camera's latest frame; a camera with none yet is connecting, an empty
    /// slot shows nothing.
    /// </summary>
    private void UpdateVideos(List<CameraImageListItem> imageList)
    {
        var videos = _store.GetState().VideoState.ImageList.Entity!;
        foreach (var item in imageList)
        {
            item.Video = videos.FirstOrDefault(v => v.MacAddress == item.MacAddress);
            // An empty slot is Unset whatever the frames hold. A camera with no frame entry is
            // Connecting, SwitchIdle shows as SwitchStandby, and any unlisted state is
            // Unconnected.
            item.VideoStatus = item.MacAddress.Length == 0 ? VideoStatus.Unset : item.Video?.State switch
            {
                null => VideoStatus.Connecting,
                FetchState.Fetching => VideoStatus.Video,
                FetchState.Standby => VideoStatus.Standby,
                FetchState.SwitchStandby or FetchState.SwitchIdle => VideoStatus.SwitchStandby,
                FetchState.Connecting => VideoStatus.Connecting,
                _ => VideoStatus.Unconnected,
            };
        }
    }
}
