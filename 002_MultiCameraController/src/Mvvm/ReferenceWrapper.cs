using System.Runtime.CompilerServices;

namespace MultiCameraController.Mvvm;

/// <summary>
/// Wraps a value so that two wrappers are equal only when they wrap the same instance.
/// </summary>
public sealed class ReferenceWrapper<T>
    where T : class
{
    private readonly T _value;

    public ReferenceWrapper(T value)
    {
        _value = value;
    }

    public override bool Equals(object? obj) => obj is ReferenceWrapper<T> other && ReferenceEquals(_value, other._value);

    public override int GetHashCode() => RuntimeHelpers.GetHashCode(_value);
}
