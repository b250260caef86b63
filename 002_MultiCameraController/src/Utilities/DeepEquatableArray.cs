using System;
using System.Collections.Generic;
using System.Linq;

namespace MultiCameraController.Utilities;

/// <summary>
/// Wraps the elements of a list so that two wrappers are equal when they hold as many elements,
/// equal by content pairwise (see <see cref="DeepEquality"/>): a DistinctUntilChanged key that
/// lets a new but equal list through no further.
/// </summary>
public sealed class DeepEquatableArray<T> : IEquatable<DeepEquatableArray<T>>
{
    private readonly T[] _items;

    public DeepEquatableArray(IEnumerable<T> items)
    {
        _items = items.ToArray();
    }

    public bool Equals(DeepEquatableArray<T>? other)
    {
        return other != null && DeepEquality.AreEqual(_items, other._items);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as DeepEquatableArray<T>);
    }

    /// <summary>
    /// The element count, so equal lists hash equal.
    /// </summary>
    public override int GetHashCode()
    {
        return _items.Length;
    }
}
