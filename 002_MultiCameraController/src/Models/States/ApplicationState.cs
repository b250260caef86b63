using System.Collections.Generic;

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
}
