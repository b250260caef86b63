using MultiCameraController.Models.States;
using Prism.Mvvm;

namespace MultiCameraController.ViewModels;

/// <summary>
/// One tile of the image wall: where it sits, the camera in its slot (none when empty), and that
/// camera's latest frame and status.
/// </summary>
public class CameraImageListItem : BindableBase
{
    private Video? _video;
    private VideoStatus _videoStatus = VideoStatus.Unset;

    public LayoutInfo Layout { get; set; } = new();

    public string MacAddress { get; set; } = string.Empty;

    public string CameraName { get; set; } = string.Empty;

    public Video? Video
    {
        get => _video;
        set => SetProperty(ref _video, value);
    }

    public VideoStatus VideoStatus
    {
        get => _videoStatus;
        set => SetProperty(ref _videoStatus, value);
    }
}
