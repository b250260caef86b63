using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Talks to one registered camera.
/// </summary>
public interface ICameraCommunication : IDisposable
{
    /// <summary>
    /// Reads the camera's information document; throws when the camera does not answer or
    /// refuses the credentials.
    /// </summary>
    Task<JsonObject> ReadInformation();
}
