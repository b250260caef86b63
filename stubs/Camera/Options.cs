// Stand-in for the network camera device used by tests and manual runs.
// Command line options of the stand-in camera.
namespace CameraStandIn;

public sealed class Options
{
    public string Host { get; private set; } = "127.0.0.1";
    public int Port { get; private set; } = 80;
    public string User { get; private set; } = "admin";
    public string Password { get; private set; } = "admin";
    public string Mac { get; private set; } = "00-00-00-00-00-00";
    public string Model { get; private set; } = "CAM-1";
    public string Vendor { get; private set; } = "stand-in";
    public string Serial { get; private set; } = "0000001";
    public string Device { get; private set; } = "camera";
    public string Type { get; private set; } = "ptz";
    public string Firmware { get; private set; } = "1.0.0";
    public string Hardware { get; private set; } = "stand-in";
    public string DataPath { get; private set; } = Path.Combine(AppContext.BaseDirectory, "camera.json");
    public bool Guest { get; private set; }
    public bool Mdns { get; private set; }
    public string? Txt { get; private set; }

    public static Options Parse(string[] args)
    {
        var o = new Options();
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"missing value for {args[i]}");
            switch (args[i])
            {
                case "--host": o.Host = Next(); break;
                case "--port": o.Port = int.Parse(Next()); break;
                case "--user": o.User = Next(); break;
                case "--password": o.Password = Next(); break;
                case "--mac": o.Mac = Next(); break;
                case "--model": o.Model = Next(); break;
                case "--vendor": o.Vendor = Next(); break;
                case "--serial": o.Serial = Next(); break;
                case "--device": o.Device = Next(); break;
                case "--type": o.Type = Next(); break;
                case "--firmware": o.Firmware = Next(); break;
                case "--hardware": o.Hardware = Next(); break;
                case "--data": o.DataPath = Next(); break;
                case "--guest": o.Guest = true; break;
                case "--mdns": o.Mdns = true; break;
                case "--txt": o.Txt = Next(); break;
                default: throw new ArgumentException($"unknown option {args[i]}");
            }
        }
        return o;
    }
}
