// Stand-in for the network camera device used by tests and manual runs.
// The one JSON document the stand-in keeps in memory; every access holds a lock.
using System.Text.Json.Nodes;

namespace CameraStandIn;

public sealed class CameraDocument
{
    private readonly object _gate = new();
    private readonly JsonObject _root;

    public CameraDocument(string dataPath, Options o)
    {
        _root = JsonNode.Parse(File.ReadAllText(dataPath)) as JsonObject
            ?? throw new InvalidDataException($"{dataPath} does not hold a JSON object");
        _root["MacAddress"] = o.Mac;
        _root["ModelName"] = o.Model;
        _root["SerialNumber"] = o.Serial;
        _root["FirmwareVersion"] = o.Firmware;
        _root["HardwareName"] = o.Hardware;
    }

    public string ToJson()
    {
        lock (_gate) return _root.ToJsonString();
    }

    /// <summary>Sets the node at a dotted path, creating absent intermediate objects.
    /// Returns false when the path is malformed or runs through a non-object value.</summary>
    public bool TrySet(string dottedPath, JsonNode? value)
    {
        var parts = dottedPath.Split('.');
        if (parts.Any(p => p.Length == 0)) return false;
        lock (_gate)
        {
            JsonObject node = _root;
            foreach (var part in parts[..^1])
            {
                if (!node.TryGetPropertyValue(part, out var child) || child is null)
                {
                    child = new JsonObject();
                    node[part] = child;
                }
                if (child is not JsonObject obj) return false;
                node = obj;
            }
            node[parts[^1]] = value?.DeepClone();
            return true;
        }
    }
}
