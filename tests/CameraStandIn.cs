using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace MultiCameraController.Tests;

/// <summary>
/// Runs the camera stand-in (stubs/Camera) as its own process on a loopback address.
/// </summary>
public sealed class CameraStandIn : IDisposable
{
    private readonly Process _process;

    public CameraStandIn(string arguments, string host = "127.0.0.1", int port = 0)
    {
        Host = host;
        var dll = Path.Combine(RepositoryRoot(), "stubs", "Camera", "bin", "Debug", "net10.0", "Camera.dll");
        // The runtime's HttpListener can throw in Start when a client connects meanwhile (the
        // stores of earlier tests keep polling their cameras' ports, which come round again), so a
        // start that fails is tried again, on a new free port unless the test gave one.
        for (var attempt = 1; ; attempt++)
        {
            Port = port == 0 ? FreePort() : port;
            var info = new ProcessStartInfo("dotnet", $"\"{dll}\" --host {Host} --port {Port} {arguments}")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            _process = Process.Start(info)!;
            var ready = _process.StandardOutput.ReadLineAsync();
            if (ready.Wait(TimeSpan.FromSeconds(20)) && ready.Result?.StartsWith("listening") == true)
            {
                return;
            }

            _process.Kill();
            if (attempt == 3)
            {
                throw new InvalidOperationException("camera stand-in did not start: " + _process.StandardError.ReadToEnd());
            }
        }
    }

    public string Host { get; }

    public int Port { get; }

    /// <summary>Reads the stand-in's document as the camera reports it.</summary>
    public JsonNode Document(string user = "admin", string password = "admin")
    {
        using var client = Client(user, password);
        return JsonNode.Parse(client.GetStringAsync($"http://{Host}:{Port}/api/info").Result)!;
    }

    /// <summary>Changes a value on the camera itself, as a person at the camera would.</summary>
    public void Set(string name, JsonNode? value, string user = "admin", string password = "admin")
    {
        using var client = Client(user, password);
        var body = new JsonObject { ["name"] = name, ["value"] = value }.ToJsonString();
        client.PostAsync($"http://{Host}:{Port}/api/control", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
    }

    public void Dispose()
    {
        if (!_process.HasExited)
        {
            _process.Kill();
            _process.WaitForExit();
        }

        _process.Dispose();
    }

    public static string RepositoryRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!dir!.GetFiles("*.sln*").Any())
        {
            dir = dir.Parent;
        }

        return dir.FullName;
    }

    private static HttpClient Client(string user, string password)
    {
        var client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{user}:{password}")));
        return client;
    }

    private static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
