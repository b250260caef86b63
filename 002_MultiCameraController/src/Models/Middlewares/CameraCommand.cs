namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// One command for one camera: the dotted path of its document to set, and the value.
/// </summary>
public sealed record CameraCommand(string MacAddress, string Name, object? Value);
