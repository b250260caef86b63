/*
 * Rebuilds the video and metadata slices for each action. A VideoReceivedAction replaces the image
 * list and sets every reported camera's metadata; any other action passes both slices forward
 * through Unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using MultiCameraController.Actions;
using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// The shown cameras' frames and the controlled cameras' metadata, as last fetched.
/// </summary>
public sealed partial class Reducer
{
    private static VideoState ReduceVideoState(VideoState state, IAction action)
    {
        return new VideoState
        {
            ImageList = action is VideoReceivedAction a
                ? state.ImageList.Changed(a.VideoList, ChangeType.ValueChanged)
                : state.ImageList.Unchanged(),
        };
    }

    private static MetaDataState ReduceMetaDataState(MetaDataState state, IAction action)
    {
        if (action is VideoReceivedAction a)
        {
            // The new table holds only the action's keys, so a camera missing from this report
            // drops out. A camera seen for the first time starts from a fresh DetectChanged before
            // Changed is applied.
            return new MetaDataState
            {
                MetaDataTable = a.MetaDataTable.ToDictionary(e => e.Key, e => new MetaDataInfo
                {
                    MetaData = (state.MetaDataTable.GetValueOrDefault(e.Key)?.MetaData ?? new DetectChanged<MetaData>()).Changed(e.Value),
                }),
            };
        }

        return new MetaDataState
        {
            MetaDataTable = state.MetaDataTable.ToDictionary(e => e.Key, e => new MetaDataInfo { MetaData = e.Value.MetaData.Unchanged() }),
        };
    }
}
