/*
 * Groups the image detail values the camera reports, each as an ImageQualityRange holding a
 * current value with its minimum and maximum, plus two knee switches.
 */
namespace MultiCameraController.Models.States;

/// <summary>
/// The camera's image detail settings (sharpness, black, black gamma, knee), as it reports them.
/// </summary>
public class ImageDetail
{
    /// <summary>
    /// Off is the first member of both knee enums, so a new instance reads as knee off and
    /// automatic knee off until they are set.
    /// </summary>
    public enum KneeActive
    {
        Off,
        On,
    }

    public enum KneeAutomatic
    {
        Off,
        On,
    }

    /// <summary>
    /// Each range starts as a new ImageQualityRange with Min, Max and Value at 0, never null.
    /// </summary>
    public ImageQualityRange SharpnessLevel { get; set; } = new();

    public ImageQualityRange SharpnessLimit { get; set; } = new();

    public ImageQualityRange BlackMasterPedestal { get; set; } = new();

    public ImageQualityRange BlackMasterBlackRed { get; set; } = new();

    public ImageQualityRange BlackMasterBlackBlue { get; set; } = new();

    public ImageQualityRange BlackGammaLebel { get; set; } = new();

    public ImageQualityRange BlackGammaRange { get; set; } = new();

    public ImageQualityRange BlackGammaPoint { get; set; } = new();

    public ImageQualityRange KneeSlope { get; set; } = new();

    public ImageQualityRange KneePoint { get; set; } = new();

    public ImageQualityRange KneeSaturation { get; set; } = new();

    public KneeActive CurrentKneeActive { get; set; }

    public KneeAutomatic CurrentKneeAutomatic { get; set; }
}
