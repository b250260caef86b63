using System.Collections.Generic;

namespace MultiCameraController.Models.States;

/// <summary>
/// What the crop panels and the trace-config image dialog read of a camera.
/// </summary>
public partial class CameraInformation
{
    /// <summary>
    /// The output connector of output 1 and 2.
    /// </summary>
    public DetectChanged<Dictionary<int, OutputDestination>> OutputDestinationList { get; set; } = new() { Entity = new() };

    /// <summary>
    /// The sources each output can show.
    /// </summary>
    public DetectChanged<Dictionary<int, List<OutputSourceCrop>>> OutputSourceCropSelectableItemsList { get; set; } = new() { Entity = new() };

    /// <summary>
    /// The source each output shows.
    /// </summary>
    public DetectChanged<Dictionary<int, OutputSourceCrop>> CurrentOutputSourceCropList { get; set; } = new() { Entity = new() };

    public DetectChanged<bool> CanUseCrop { get; set; } = new();

    /// <summary>
    /// Crop 1 and 2 by their number.
    /// </summary>
    public DetectChanged<Dictionary<int, Crop>> CropList { get; set; } = new() { Entity = new() };

    public DetectChanged<RangeLimitedInt> Pan { get; set; } = new() { Entity = new() };

    public DetectChanged<RangeLimitedInt> Tilt { get; set; } = new() { Entity = new() };

    public DetectChanged<RangeLimitedInt> Zoom { get; set; } = new() { Entity = new() };

    public DetectChanged<bool> CanUsePanSlider { get; set; } = new();

    public DetectChanged<bool> CanUseTiltSlider { get; set; } = new();

    public DetectChanged<bool> CanUseZoomSlider { get; set; } = new();

    public DetectChanged<string> HardwareName { get; set; } = new() { Entity = string.Empty };

    public DetectChanged<string> FirmwareVersion { get; set; } = new() { Entity = string.Empty };

    public DetectChanged<bool> IsFocusTracking { get; set; } = new();

    public DetectChanged<FocusFrame> FocusFrame { get; set; } = new() { Entity = new() };

    /// <summary>
    /// The subject detection modes the camera offers.
    /// </summary>
    public DetectChanged<List<FocusDetectState>> FocusDetectList { get; set; } = new() { Entity = new() };
}
