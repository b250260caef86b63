/*
 * Names the camera functions that the dependency rules are keyed on.
 * InformationViewDependencyList.CheckDependency looks up a rule by one of these values, and a
 * value with no rule counts as enabled.
 */
namespace MultiCameraController.Dependency;

/// <summary>
/// The camera functions whose controls are enabled by the dependency rules.
/// </summary>
public enum ViewDependencyFunction
{
    AWBLock,
    AssignButton,
    AutoFocusLock,
    BGain,
    ColorTemperature,
    ColorTemperature_CC,
    /// <summary>
    /// Crop's condition reads the camera's colour bar mode rather than a usable flag, so crops are
    /// enabled only while that mode is false.
    /// </summary>
    Crop,
    CustomPicture,
    CustomPictureProtect,
    EnhancedNdFilter,
    Exposure,
    ExposureCompensation,
    ExposureDetail,
    FocusDetectEye,
    FocusDetectFaceae,
    FocusTarget,
    Gain,
    GainMode,
    ImageDetail,
    ImageDetailBlack,
    ImageDetailBlackGamma,
    ImageDetailKnee,
    ImageDetailKneeAutomatic,
    InfraredMode,
    InfraredModeLabel,
    Iris,
    IrisMode,
    Iso,
    IsoMode,
    NDFilter,
    NDMode,
    PTControl,
    RGain,
    ShutterSpeed,
    ShutterSpeedMode,
    UptakeWhite,
    WhiteBalance,
    WhiteBalanceCC,
    WhiteBalanceColor,
    ZoomControl
}
