namespace MultiCameraController.Interactions;

/// <summary>
/// A request from a view model to its view.
/// </summary>
public class InteractionRequest
{
}
