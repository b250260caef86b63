using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// A registered camera's information was read again; null when the camera did not answer.
/// </summary>
public class CameraInformationReceivedAction : IAction
{
    public string MacAddress { get; set; } = string.Empty;
    public CameraInformation? Information { get; set; }

    /// <summary>True for the camera's answer to a request to save its settings.</summary>
    public bool IsSaveAnswer { get; set; }
}
