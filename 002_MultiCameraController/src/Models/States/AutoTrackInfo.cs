/*
 * Holds one camera's live tracking data: target id, tracking rectangle, detection info and status.
 * Each value is wrapped in DetectChanged, and TrackingRect starts as an all-zero rectangle.
 */
using MultiCameraController.ViewModels;

namespace MultiCameraController.Models.States;

public class AutoTrackInfo
{
    public DetectChanged<int> TargetId { get; set; } = new();

    public DetectChanged<MetaData.RectanglCoordinate> TrackingRect { get; set; } = new()
    {
        Entity = new MetaData.RectanglCoordinate(0, 0, 0, 0)
    };

    public DetectChanged<TrackDetectionInfo> TrackDetection { get; set; } = new();

    public DetectChanged<TrackStatus> TrackingStatus { get; set; } = new();
}
