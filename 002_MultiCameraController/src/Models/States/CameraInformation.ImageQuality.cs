namespace MultiCameraController.Models.States;

/// <summary>
/// What the camera reports for the white balance, colour matrix and image detail panels.
/// </summary>
public partial class CameraInformation
{
    public DetectChanged<WhiteBalance> WhiteBalance { get; set; } = new() { Entity = new WhiteBalance() };

    public DetectChanged<bool> CanUseWhiteBalanceCC { get; set; } = new();

    public DetectChanged<WBColorMatrix> WBColorMatrix { get; set; } = new() { Entity = new WBColorMatrix() };

    public DetectChanged<ImageDetail> ImageDetail { get; set; } = new() { Entity = new ImageDetail() };

    public DetectChanged<Gamma> CurrentGamma { get; set; } = new();

    public DetectChanged<WhiteLevel100Mode> WhiteLevel100 { get; set; } = new();
}
