using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The edit dialog's Connect: connect the registered camera with this MAC with the new settings.
/// </summary>
public class EditDialogConnectButtonClickedAction : IAction
{
    public string CameraName { get; set; } = string.Empty;
    public string IPv4Address { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public bool IsSSL { get; set; }
    public uint Port { get; set; }
    public bool IsGuest { get; set; }
    public string MacAddress { get; set; } = string.Empty;
    public PtSpeedControlMode PtSpeedMode { get; set; }
}
