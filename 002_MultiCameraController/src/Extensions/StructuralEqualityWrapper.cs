using System;
using MultiCameraController.Utilities;

namespace MultiCameraController.Extensions;

/// <summary>
/// Wraps a state slice so that two wrappers are equal when the slices are equal by structure
/// (their members compared by content, see <see cref="DeepEquality"/>), whatever the instances:
/// a DistinctUntilChanged key that lets a new but equal slice through no further.
/// </summary>
public sealed class StructuralEqualityWrapper<T> : IEquatable<StructuralEqualityWrapper<T>>
{
    private readonly T _value;

    public StructuralEqualityWrapper(T value)
    {
        _value = value;
    }

    public bool Equals(StructuralEqualityWrapper<T>? other)
    {
        return other != null && DeepEquality.AreEqual(_value, other._value);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as StructuralEqualityWrapper<T>);
    }

    /// <summary>
    /// The same for every value, so equal values hash equal; DistinctUntilChanged only calls Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return typeof(T).GetHashCode();
    }
}
