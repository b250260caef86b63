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

    /// <summary>
    /// Sets the node at a dotted path of the camera's document (a setting or a command) and
    /// returns the document the camera reports afterwards.
    /// </summary>
    Task<JsonObject> Control(string name, JsonNode? value);

    /// <summary>
    /// Reads the camera's current frame (an encoded image); throws when the camera does not
    /// answer.
    /// </summary>
    Task<byte[]> ReadImage();
}
