/*
 * Wraps one HttpClient, built from a camera's scheme, host and port, for three calls: reading its
 * information as JSON, posting a name and value control, and reading image bytes. Each call throws
 * on a non-success status, so callers see HTTP failures as exceptions. Dispose releases the
 * client.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MultiCameraController.Models.States;

namespace MultiCameraController.Models.Middlewares;

/// <summary>
/// Talks to one camera over HTTP or HTTPS, with Basic authentication unless the camera is used
/// as a guest. One HttpClient per camera, reused for every request.
/// </summary>
public sealed class CameraCommunication : ICameraCommunication
{
    private readonly HttpClient _client;

    public CameraCommunication(Camera camera)
    {
        var scheme = camera.IsSsl ? "https" : "http";
        // The five-second timeout applies to every request, so a camera that does not answer fails
        // the call instead of leaving it waiting.
        _client = new HttpClient
        {
            BaseAddress = new UriBuilder(scheme, camera.HostName, (int)camera.PortNo).Uri,
            Timeout = TimeSpan.FromSeconds(5),
        };
        if (!camera.IsGuest)
        {
            // The Basic credential is the Base64 of the UTF-8 bytes of user:password. It is set
            // once on the default headers, so every request carries it; guests send none.
            var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(camera.UserName + ":" + camera.Password));
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
        }
    }

    public async Task<JsonObject> ReadInformation()
    {
        using var response = await _client.GetAsync("/api/info").ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        // The reply must be a JSON object; the null-forgiving parse and AsObject throw if it is
        // not.
        return JsonNode.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false))!.AsObject();
    }

    public async Task<JsonObject> Control(string name, JsonNode? value)
    {
        // The body is an object with name and value members, where value is the given node and may
        // be JSON null.
        var body = new JsonObject { ["name"] = name, ["value"] = value };
        using var content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");
        using var response = await _client.PostAsync("/api/control", content).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return JsonNode.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false))!.AsObject();
    }

    public async Task<byte[]> ReadImage()
    {
        using var response = await _client.GetAsync("/api/image").ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        // The body is returned as raw bytes, without any check of its content type.
        return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
    }

    public void Dispose()
    {
        _client.Dispose();
    }
}
