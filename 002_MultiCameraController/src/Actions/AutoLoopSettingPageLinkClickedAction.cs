using Redux;

namespace MultiCameraController.Actions;

/// <summary>
/// The auto loop settings link was clicked: the camera with this MAC's settings page opens in the
/// user's browser.
/// </summary>
public class AutoLoopSettingPageLinkClickedAction : IAction
{
    public string? MacAddress { get; set; }
}
