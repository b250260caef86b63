/*
 * Holds one show-or-hide flag for each panel of the camera operation area. Every flag starts true,
 * so a new instance shows all panels until a flag is set to false. Clone gives a separate copy
 * whose flags can change without affecting the original.
 */
namespace MultiCameraController.Models.States;

/// <summary>
/// Which panels of the operation area are shown; all are shown at first.
/// </summary>
public class CameraOperationVisibility
{
    public bool IsPtzfOperationVisible { get; set; } = true;

    public bool IsPresetOperationVisible { get; set; } = true;

    public bool IsExposureOperationVisible { get; set; } = true;

    public bool IsWhiteBalanceOperationVisible { get; set; } = true;

    public bool IsTraceOperationVisible { get; set; } = true;

    public bool IsCustomPictureOperationVisible { get; set; } = true;

    public bool IsWhiteBalanceDetailOperationVisible { get; set; } = true;

    public bool IsImageDetailOperationVisible { get; set; } = true;

    public bool IsExposureDetailOperationVisible { get; set; } = true;

    public bool IsOtherFunctionOperationVisible { get; set; } = true;

    public bool IsOSDMenuOperationVisible { get; set; } = true;

    public bool IsMediaRecordingOperationVisible { get; set; } = true;

    public bool IsAssignButtonOperationVisible { get; set; } = true;

    public bool IsFocusOperationVisible { get; set; } = true;

    public bool IsCropOperationVisible { get; set; } = true;

    /// <summary>
    /// The add-on tab has its own PTZF and crop flags, separate from IsPtzfOperationVisible and
    /// IsCropOperationVisible, so each tab's panel can be hidden on its own.
    /// </summary>
    public bool IsAddonPtzfOperationVisible { get; set; } = true;

    public bool IsAutoTrackingAppOperationVisible { get; set; } = true;

    public bool IsAddonCropOperationVisible { get; set; } = true;

    public bool IsAutoLoopAppOperationVisible { get; set; } = true;

    public CameraOperationVisibility Clone()
    {
        // Every member is a bool, so a shallow copy shares nothing.
        return (CameraOperationVisibility)MemberwiseClone();
    }
}
