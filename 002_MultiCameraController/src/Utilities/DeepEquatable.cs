using System;

namespace MultiCameraController.Utilities;

/// <summary>
/// Wraps a value so that two wrappers are equal when their values are equal by content (see
/// <see cref="DeepEquality"/>), whatever the instances: a DistinctUntilChanged key that lets a new
/// but equal state through no further.
/// </summary>
public class DeepEquatable<T> : IEquatable<DeepEquatable<T>>
{
    private readonly T _value;

    public DeepEquatable(T value)
    {
        _value = value;
    }

    public bool Equals(DeepEquatable<T>? other)
    {
        return other != null && DeepEquality.AreEqual(_value, other._value);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as DeepEquatable<T>);
    }

    /// <summary>
    /// The same for every value, so equal values hash equal; DistinctUntilChanged only calls Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return typeof(T).GetHashCode();
    }
}
