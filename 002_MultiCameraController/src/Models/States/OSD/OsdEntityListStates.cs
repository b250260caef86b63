namespace MultiCameraController.Models.States.OSD;

/// <summary>
/// The OSD menu's types. The code names the type of a menu entry but none of its values.
/// </summary>
public static class OsdEntityListStates
{
    public enum MenuType
    {
    }
}
