using MultiCameraController.Utilities;

namespace MultiCameraController.Extensions;

/// <summary>
/// Wraps a state slice so that two wrappers are equal when the slices are equal by structure,
/// whatever the instances; the same key as <see cref="DeepEquatable{T}"/> under the name the OSD
/// panel uses.
/// </summary>
public sealed class StructuralEqualityWrapper<T> : DeepEquatable<T>
{
    public StructuralEqualityWrapper(T value)
        : base(value)
    {
    }
}
