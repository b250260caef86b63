using MultiCameraController.Models.States;
using Redux;

namespace MultiCameraController.Models.Reducers;

/// <summary>
/// Computes the program's next state from the current state and an action.
/// </summary>
public sealed partial class Reducer
{
    public State Reduce(State state, IAction action)
    {
        return new State();
    }
}
