namespace MultiCameraController.Models.States;

/// <summary>
/// The root of the program's state tree. Each reduce builds a new root whose slices are new
/// instances, so readers key on slice references.
/// </summary>
public class State
{
    public ApplicationState ApplicationState { get; set; } = new();

    public InformationState InformationState { get; set; } = new();

    public AutoLoopConfigState AutoLoopConfigState { get; set; } = new();

    public AutoLoopInfoState AutoLoopInfoState { get; set; } = new();
    public VideoState VideoState { get; set; } = new();

    public MetaDataState MetaDataState { get; set; } = new();
}
