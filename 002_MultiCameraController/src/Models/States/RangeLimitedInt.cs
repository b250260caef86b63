namespace MultiCameraController.Models.States;

/// <summary>
/// A value with its range, as the camera reports it; RawValue is the camera's own encoding of the
/// value, which commands hand back to it.
/// </summary>
public class RangeLimitedInt
{
    public int Min { get; set; }

    public int Max { get; set; }

    public int Value { get; set; }

    public int RawValue { get; set; }
}
