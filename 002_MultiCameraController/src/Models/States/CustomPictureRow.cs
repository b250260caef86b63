/*
 * Plain data holder for one custom picture entry, with its number, name and protect settings.
 */
namespace MultiCameraController.Models.States;

public class CustomPictureRow
{
    public int Number { get; set; }
    public string Name { get; set; } = string.Empty;
    public CustomPictureProtectMode Protect { get; set; }
    public bool CanUseProtect { get; set; }
}
