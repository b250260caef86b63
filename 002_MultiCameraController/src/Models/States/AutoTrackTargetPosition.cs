/*
 * Stores an X/Y target point with value equality.
 */
using System;

namespace MultiCameraController.Models.States;

public class AutoTrackTargetPosition
{
    public int XPosition { get; set; }
    public int YPosition { get; set; }

    /// <summary>
    /// Matches only another AutoTrackTargetPosition with the same X and Y, so (10, 20) equals a
    /// separately created (10, 20).
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is AutoTrackTargetPosition setting
               && XPosition == setting.XPosition
               && YPosition == setting.YPosition;
    }

    /// <summary>
    /// Hashes both coordinates, so positions that compare equal also hash equal.
    /// </summary>
    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(XPosition);
        hashCode.Add(YPosition);
        return hashCode.ToHashCode();
    }
}
