using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The add dialog's Connect: register the camera at this address.
/// </summary>
public class ConnectButtonClickedAction : IAction
{
    public string CameraName { get; set; } = string.Empty;
    public string IPv4Address { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public bool IsSSL { get; set; }
    public uint Port { get; set; }
    public bool IsGuest { get; set; }
}
