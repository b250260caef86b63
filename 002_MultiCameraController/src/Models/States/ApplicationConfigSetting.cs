namespace MultiCameraController.Models.States;

/// <summary>
/// The application section of a settings file: which icons show over the video.
/// </summary>
public class ApplicationConfigSetting
{
    public bool IsVisiblePowerCondition { get; set; }

    public bool IsVisibleAudioLevelCondition { get; set; }
}
