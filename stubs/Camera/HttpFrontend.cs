// Stand-in for the network camera device used by tests and manual runs.
// The HTTP side: Basic authentication, /api/info, /api/control, /api/image and the discovery probe.
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CameraStandIn;

public sealed class HttpFrontend
{
    private readonly Options _o;
    private readonly CameraDocument _doc;
    private readonly byte[] _image = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.png"));
    private readonly HttpListener _listener = new();

    public HttpFrontend(Options o, CameraDocument doc)
    {
        _o = o;
        _doc = doc;
        _listener.Prefixes.Add($"http://{o.Host}:{o.Port}/");
    }

    public void Start() => _listener.Start();

    public async Task ServeAsync()
    {
        while (true)
        {
            var ctx = await _listener.GetContextAsync();
            _ = Task.Run(() => HandleAsync(ctx)); // one task per request: a slow client blocks nobody
        }
    }

    private async Task HandleAsync(HttpListenerContext ctx)
    {
        try
        {
            var (status, type, body) = await DispatchAsync(ctx.Request);
            if (status == 401) ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            await ctx.Response.OutputStream.WriteAsync(body);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"request failed: {e.Message}");
        }
        finally
        {
            try { ctx.Response.Close(); } catch { /* client gone */ }
        }
    }

    private async Task<(int, string, byte[])> DispatchAsync(HttpListenerRequest req)
    {
        string path = req.Url?.AbsolutePath ?? "";
        bool known = (req.HttpMethod, path) is ("GET", "/admin/-set-") or ("GET", "/api/info")
            or ("POST", "/api/control") or ("GET", "/api/image");
        if (!known) return Text(404, "not found");
        if (!Authorized(req.Headers["Authorization"])) return Text(401, "unauthorized");

        switch (path)
        {
            case "/admin/-set-": return Text(200, "ok");
            case "/api/info": return Json(_doc.ToJson());
            case "/api/image": return (200, "image/png", _image);
        }

        string text;
        using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) text = await reader.ReadToEndAsync();
        JsonObject? body;
        try { body = JsonNode.Parse(text) as JsonObject; }
        catch (JsonException) { return Text(400, "body is not JSON"); }
        if (body is null) return Text(400, "body is not a JSON object");
        if (body["name"] is not JsonValue nameNode || !nameNode.TryGetValue(out string? name) || string.IsNullOrEmpty(name))
            return Text(400, "name must be a non-empty string");
        if (!body.TryGetPropertyValue("value", out var value)) return Text(400, "value is missing");
        if (!_doc.TrySet(name, value)) return Text(400, "name is not a settable dotted path");
        // A camera told to save its settings reports that save as made.
        if (name == "SaveSetting") _doc.TrySet("CurrentResultSave", "Success");
        return Json(_doc.ToJson());
    }

    private bool Authorized(string? header)
    {
        if (header is null) return _o.Guest;
        if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return false;
        try
        {
            string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim()));
            return pair == $"{_o.User}:{_o.Password}";
        }
        catch (FormatException) { return false; }
    }

    private static (int, string, byte[]) Text(int status, string s) => (status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(s));
    private static (int, string, byte[]) Json(string s) => (200, "application/json", Encoding.UTF8.GetBytes(s));
}
