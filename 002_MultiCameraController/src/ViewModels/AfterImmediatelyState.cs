namespace MultiCameraController.ViewModels;

/// <summary>
/// A DistinctUntilChanged key that lets through each state right after it was reduced: two keys
/// are equal only when they wrap the same slice instance.
/// </summary>
public sealed class AfterImmediatelyState<T>
    where T : class
{
    private readonly T _state;

    public AfterImmediatelyState(T state)
    {
        _state = state;
    }

    public override bool Equals(object? obj) => obj is AfterImmediatelyState<T> other && ReferenceEquals(other._state, _state);

    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(_state);
}
