// Stand-in for the network camera device used by tests and manual runs.
// Announces the stand-in as an _http._tcp service over mDNS, with the A and TXT records in the answer section.
using System.Net;
using Makaretu.Dns;

namespace CameraStandIn;

public sealed class MdnsAnnouncer
{
    private readonly MulticastService _mdns = new();
    private readonly ServiceDiscovery _sd;
    private readonly ServiceProfile _profile;

    public MdnsAnnouncer(Options o)
    {
        var address = IPAddress.Parse(o.Host);
        _profile = new ServiceProfile(o.Mac, "_http._tcp", (ushort)o.Port, new[] { address });
        // Only the --host address, never the machine's own interface addresses.
        _profile.Resources.RemoveAll(r => r is AddressRecord);
        _profile.Resources.Add(new ARecord { Name = _profile.HostName, Address = address });
        _profile.AddProperty("macaddress", o.Mac);
        _profile.AddProperty("model", o.Model);
        _profile.AddProperty("vender", o.Vendor);
        _profile.AddProperty("ser", o.Serial);
        _profile.AddProperty("device", o.Device);
        _profile.AddProperty("type", o.Type);
        // --txt: one more TXT string as given (a key without '=' too), put first.
        if (o.Txt != null) _profile.Resources.OfType<TXTRecord>().First().Strings.Insert(0, o.Txt);
        // The discovering side reads only Message.Answers, so move SRV/TXT/A there.
        _sd = new ServiceDiscovery(_mdns) { AnswersContainsAdditionalRecords = true };
    }

    public void Start()
    {
        _sd.Advertise(_profile);
        _mdns.Start();
        Task.Run(() => _sd.Announce(_profile)); // unsolicited announcement (blocks ~1 s, so off the main path)
    }
}
