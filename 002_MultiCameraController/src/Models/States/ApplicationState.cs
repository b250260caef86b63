using System.Collections.Generic;
using MultiCameraController.ViewModels;

namespace MultiCameraController.Models.States;

/// <summary>
/// The program's own state: registered cameras, groups and view settings. Equals is not
/// overridden, so readers compare slices by reference.
/// </summary>
public partial class ApplicationState
{
    public DetectChanged<List<Camera>> CameraList { get; set; } = new() { Entity = new List<Camera>() };

    public DetectChanged<ListSortInfomation> CameraManagementListSort { get; set; } = new() { Entity = new ListSortInfomation() };

    /// <summary>
    /// The last message for the user, such as why a connection failed.
    /// </summary>
    public DetectChanged<string> Message { get; set; } = new() { Entity = string.Empty };

    /// <summary>
    /// Always holds exactly one selected group.
    /// </summary>
    public DetectChanged<List<Group>> GroupList { get; set; } = new() { Entity = new List<Group> { new Group { IsSelected = true } } };

    public DetectChanged<ImageDisplayType> DisplayType { get; set; } = new() { Entity = ImageDisplayType.D3x3 };

    public DetectChanged<CameraOperationVisibility> CameraOperationVisibility { get; set; } = new() { Entity = new CameraOperationVisibility() };

    public DetectChanged<CameraOperationTab> CameraOperationTabSelected { get; set; } = new() { Entity = CameraOperationTab.Basic };
    /// <summary>
    /// How the program works on each registered camera's crops.
    /// </summary>
    public DetectChanged<List<CropOperation>> CropOperationList { get; set; } = new() { Entity = new List<CropOperation>() };

    /// <summary>
    /// The scale (WidthMax / Width) of a crop being resized on the image.
    /// </summary>
    public DetectChanged<double> CurrentCropSizeChangeOperation { get; set; } = new();

    /// <summary>
    /// The crop panel's scale slider, while dragged and when released.
    /// </summary>
    public DetectChanged<CropSliderOperation> CurrentCropSliderOperation { get; set; } = new() { Entity = new CropSliderOperation() };

    /// <summary>
    /// What a click on the trace-config dialog's image does; Off moves the camera there.
    /// </summary>
    public DetectChanged<ClickImageMode> TraceConfigClickMode { get; set; } = new() { Entity = ClickImageMode.Off };
}
