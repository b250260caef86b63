using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Fetches the frames of the cameras that are shown (the image wall and the trace-config dialog)
/// on a timer, with the controlled cameras' metadata, into VideoState and MetaDataState.
/// </summary>
public partial class CameraMiddleware
{
    /// <summary>
    /// Milliseconds between two frames.
    /// </summary>
    private const int VideoInterval = 200;
    private Timer? _videoTimer;
    private int _isFetchingVideo;

    /// <summary>
    /// Starts fetching frames, once a camera is registered.
    /// </summary>
    private void StartVideo(IStore<State> store)
    {
        _videoTimer ??= new Timer(_ => FetchVideo(store), null, VideoInterval, VideoInterval);
    }

    /// <summary>
    /// The selected group's cameras in the slots the layout shows, and the controlled ones.
    /// </summary>
    public static List<GroupCamera> ShownCameras(State state)
    {
        var count = state.ApplicationState.DisplayType.Entity switch
        {
            ImageDisplayType.D1x1 => 1,
            ImageDisplayType.D2x2 => 4,
            ImageDisplayType.L1S5 => 6,
            _ => 9,
        };
        return state.ApplicationState.GroupList.Entity!.Single(g => g.IsSelected).GroupCameraList
            .Where(c => c.Order >= 0 && (c.Order < count || c.DoesControl))
            .ToList();
    }

    /// <summary>
    /// Fetches each shown camera's frame; a camera that does not answer is reported Unconnected.
    /// The metadata is the document's MetaData key. What was fetched is dispatched only where it
    /// differs from the store. A tick is skipped while the previous one still waits for answers.
    /// </summary>
    private async void FetchVideo(IStore<State> store)
    {
        if (Interlocked.Exchange(ref _isFetchingVideo, 1) == 1)
        {
            return;
        }

        try
        {
            var state = store.GetState();
            var fetched = await Task.WhenAll(ShownCameras(state).Select(async camera =>
            {
                var video = new Video { MacAddress = camera.MacAddress, State = FetchState.Unconnected };
                MetaData? metaData = null;
                var communication = CommunicationsOf(camera.MacAddress).SingleOrDefault().Value;
                try
                {
                    if (communication != null)
                    {
                        video = new Video { MacAddress = camera.MacAddress, State = FetchState.Fetching, Frame = await communication.ReadImage().ConfigureAwait(false) };
                        if (camera.DoesControl)
                        {
                            metaData = (await communication.ReadInformation().ConfigureAwait(false))["MetaData"]?.Deserialize<MetaData>(JsonOptions);
                        }
                    }
                }
                catch (Exception)
                {
                    // No answer: the frame (or the metadata) stays missing.
                }

                return (video, camera.DoesControl, metaData);
            })).ConfigureAwait(false);

            var received = new VideoReceivedAction
            {
                VideoList = fetched.Select(f => f.video).ToList(),
                MetaDataTable = fetched.Where(f => f.DoesControl).ToDictionary(f => f.video.MacAddress, f => f.metaData),
            };
            if (!IsSame(state, received))
            {
                Dispatch(store, received);
            }
        }
        finally
        {
            Interlocked.Exchange(ref _isFetchingVideo, 0);
        }
    }

    /// <summary>
    /// Whether the store holds these frames and this metadata already.
    /// </summary>
    private static bool IsSame(State state, VideoReceivedAction received)
    {
        var videos = state.VideoState.ImageList.Entity!;
        var metaData = state.MetaDataState.MetaDataTable;
        return videos.Count == received.VideoList.Count
            && videos.Zip(received.VideoList).All(v => v.First.MacAddress == v.Second.MacAddress && v.First.State == v.Second.State && v.First.Frame.AsSpan().SequenceEqual(v.Second.Frame))
            && metaData.Count == received.MetaDataTable.Count
            && received.MetaDataTable.All(m => metaData.TryGetValue(m.Key, out var info)
                && JsonSerializer.Serialize(info.MetaData.Entity, JsonOptions) == JsonSerializer.Serialize(m.Value, JsonOptions));
    }
}
