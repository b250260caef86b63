using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CameraDiscoveryCore.Actions;
using CameraDiscoveryCore.Models.States;
using Makaretu.Dns;
using Redux;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;

namespace CameraDiscoveryCore.Models.Middlewares
{
    /// <summary>
    /// Middleware to discover cameras.
    /// </summary>
    public class DiscoveryMiddleware
    {
        /// <summary>
        /// Milliseconds the mDNS search stays subscribed before it is closed and searching is
        /// allowed again.
        /// </summary>
        private const int Deferment = 5000;
        private const string IdentifierTarget = "canon";
        /// <summary>
        /// Link-local IPv4 prefix; such addresses are kept apart from the ordinary IPv4 address and
        /// checked by ping.
        /// </summary>
        private const string IdentifierAutoIp = "169.254.";
        private const string TargetDomainName = "_http._tcp.local";
        private readonly object _lockClientTable = new object();
        private readonly Dictionary<string, IHttpCommnunication> _clientTable = new Dictionary<string, IHttpCommnunication>();

        /// <summary>
        /// Finds cameras on the network.
        /// </summary>
        /// <param name="store">Store distributed for action dispatching.</param>
        /// <returns>Changes value of find state.</returns>
        public Func<Dispatcher, Dispatcher> DiscoveryCamera(IStore<DiscoveryState> store)
        {
            return next => action =>
            {
                if (action is FindCameraRequestAction a)
                {
                    // The request reaches the reducer first, clearing the list and setting CanFind
                    // false before any answer can dispatch a success.
                    next.Invoke(action);
                    // Fire-and-forget: FindCamera is async void, so this returns at once and
                    // exceptions inside it are not seen here.
                    this.FindCamera(next);
                    return a;
                }

                return next.Invoke(action);
            };
        }

        /// <summary>
        /// Find camera.
        /// </summary>
        /// <param name="next">Next process reference.</param>
        private async void FindCamera(Dispatcher next)
        {
            using var mdns = new MdnsCommunication();
            var onInterfaceDiscovered = this.OnInterfaceDiscovered(mdns);
            mdns.MdnsNetworkInterfaceDiscoveredEvent += onInterfaceDiscovered;
            var onServiceDiscovered = this.OnServiceDiscovered(mdns);
            mdns.SdServiceDiscoveredEvent += onServiceDiscovered;
            var onAnswerReceived = this.OnAnswerReceived(next);
            mdns.MdnsAnswerReceivedEvent += onAnswerReceived;
            mdns.MdnsStart();
            // Answers are accepted only during this wait; handlers are detached afterwards, then
            // the using block disposes the mDNS service.
            await Task.Delay(Deferment).ConfigureAwait(false);
            mdns.MdnsNetworkInterfaceDiscoveredEvent -= onInterfaceDiscovered;
            mdns.SdServiceDiscoveredEvent -= onServiceDiscovered;
            mdns.MdnsAnswerReceivedEvent -= onAnswerReceived;
            // Dispatched through next, not the store, so it skips this middleware and only
            // re-enables searching.
            next.Invoke(new CanceledFindingCameraAction());
        }

        /// <summary>
        /// Finds a key and returns a suffix.
        /// </summary>
        /// <param name="record">Answer record.</param>
        /// <param name="key">Key to search for.</param>
        /// <returns>Suffix found by key. If there is no target key, it will be null.</returns>
        private string? GetKeyData(TXTRecord record, string key)
        {
            // Matches by prefix, so key "ser" also matches a string like "serial=..."; only the
            // text after the first '=' is kept, and a string without '=' gives null.
            return record.Strings.FirstOrDefault(s => s.StartsWith(key, StringComparison.CurrentCulture))?.Split('=').ElementAtOrDefault(1)?.Trim();
        }

        /// <summary>
        /// Devices that were found.
        /// </summary>
        /// <returns>NetworkInterfaceEventArgs handler.</returns>
        /// <param name="mdns">MDNS communication instance.</param>
        private EventHandler<NetworkInterfaceEventArgs> OnInterfaceDiscovered(IMdnsCommunication mdns)
        {
            return (s, e) =>
            {
                // Every newly seen interface triggers a fresh browse of all service types.
                mdns.QueryAllServices();
            };
        }

        /// <summary>
        /// The service that was found.
        /// </summary>
        /// <param name="mdns">MDNS communication instance.</param>
        /// <returns>The handler at the time of SD service discovery.</returns>
        private EventHandler<DomainName> OnServiceDiscovered(IMdnsCommunication mdns)
        {
            return (s, e) =>
            {
                // Only the HTTP service type is queried further; answers for others are still
                // received by OnAnswerReceived.
                if (e.ToString() == TargetDomainName)
                {
                    mdns.SendQuery(e);
                }
            };
        }

        /// <summary>
        /// Acquires the response of the query and registers it in the camera information table.
        /// </summary>
        /// <param name="next">Subsequent action functions.</param>
        /// <returns>Processing at the time of response acquisition.</returns>
        private EventHandler<MessageEventArgs> OnAnswerReceived(Dispatcher next)
        {
            return (s, e) =>
            {
                var cameraInfo = this.AnswerToCameraInfo(e.Message.Answers);

                // Records need a MAC and a model accepted by DiscardAllNamesExceptIpStreaming;
                // anything else is dropped before any probing.
                if (cameraInfo.MacAddress != null && !string.IsNullOrEmpty(cameraInfo.ModelName))
                {
                    // Each probe blocks this mDNS event thread until the HTTP request or ping
                    // finishes.
                    cameraInfo.IsIpv4Enabled = this.CanConnect(cameraInfo.Ipv4Address, true);
                    cameraInfo.IsIpv6Enabled = this.CanConnect(cameraInfo.Ipv6Address, false);
                    cameraInfo.IsAutoIpEnabled = this.CanConnect(cameraInfo.AutoIpAddress);
                    next.Invoke(new FindCameraSuccessAction { Camera = cameraInfo });
                }
            };
        }

        /// <summary>
        /// Converts response information to camera detection information.
        /// </summary>
        /// <param name="answers">Searched response information.</param>
        /// <returns>Converted camera detection information.</returns>
        private DiscoveredCameraInfo AnswerToCameraInfo(List<ResourceRecord> answers)
        {
            var addresses = answers.OfType<AddressRecord>();
            var texts = answers.OfType<TXTRecord>();
            var (ipv4, ipv6, autoIp) = this.ExtractValidAddresses(addresses);
            // Only the first TXT record of an answer is read; its absence leaves MAC null, so the
            // record is discarded.
            var text = texts.FirstOrDefault();
            string? mac = null;
            var serial = string.Empty;
            var modelName = string.Empty;
            Device? device = null;
            CameraType? cameraType = null;

            if (text != null)
            {
                mac = this.FormatMacAddress(this.GetKeyData(text, "macaddress"));
                serial = this.GetKeyData(text, "ser") ?? string.Empty;
                modelName = this.DiscardAllNamesExceptIpStreaming(this.GetKeyData(text, "model"), this.GetKeyData(text, "vender"));
                device = this.ConvertStringToDevice(this.GetKeyData(text, "device"));
                cameraType = this.ConvertStringToCameraType(this.GetKeyData(text, "type"));
            }

            return new DiscoveredCameraInfo
            {
                MacAddress = mac!,
                Ipv4Address = ipv4 ?? string.Empty,
                Ipv6Address = ipv6 ?? string.Empty,
                AutoIpAddress = autoIp ?? string.Empty,
                ModelName = modelName,
                SerialNumber = serial,
                Device = device,
                CameraType = cameraType,
                IsIpv4Enabled = false,
                IsIpv6Enabled = false,
                IsAutoIpEnabled = false
            };
        }

        /// <summary>
        /// Sorts answer addresses by family; if several of one kind are present the last one read
        /// wins.
        /// </summary>
        private (string? ipv4, string? ipv6, string? autoIpv4) ExtractValidAddresses(IEnumerable<AddressRecord> addresses)
        {
            string? ipv4 = null;
            string? ipv6 = null;
            string? autoIpv4 = null;

            foreach (var addr in addresses)
            {
                // ReSharper disable once SwitchStatementMissingSomeCases
                switch (addr.Address.AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetwork:
                        if (this.IsAutoIPAddress(addr.Address))
                        {
                            autoIpv4 = addr.Address.ToString().Trim();
                        }
                        else
                        {
                            ipv4 = addr.Address.ToString().Trim();
                        }

                        break;
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        ipv6 = addr.Address.ToString().Trim();
                        break;
                    default:
                        break;
                }
            }

            return (ipv4, ipv6, autoIpv4);
        }

        /// <summary>
        /// Format MAC address for camera detection.
        /// </summary>
        /// <param name="mac">MAC address.</param>
        /// <returns>Formatted MAC address.</returns>
        private string? FormatMacAddress(string? mac)
        {
            if (!string.IsNullOrEmpty(mac))
            {
                var regexp = new Regex("[0-9a-f]{2}", RegexOptions.IgnoreCase);
                // Keeps only hex pairs and joins them with '-', e.g. "00:1a:2B:3c:4d:5e" becomes
                // "00-1a-2B-3c-4d-5e"; case is kept as received.
                return string.Join("-", regexp.Matches(mac!).Cast<Match>().Select(f => f.Value));
            }

            return null;
        }

        /// <summary>
        /// Determines whether the IPv4 address is an auto IP address.
        /// </summary>
        /// <param name="addr">Target IPv4 address.</param>
        /// <returns>Returns true if it is an auto IP.Returns false if it is not the automatic allocation IP address, or (since the format is unknown) it is an unknown address.</returns>
        private bool IsAutoIPAddress(IPAddress addr)
        {
            return addr.ToString().StartsWith(IdentifierAutoIp, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Model name delete from TXT keys.
        /// </summary>
        private string DiscardAllNamesExceptIpStreaming(string? modelName, string? vendor)
        {
            // Vendor must match exactly, case included; otherwise the model is blanked, which
            // later drops the whole record.
            if (modelName == null || vendor != IdentifierTarget)
            {
                return string.Empty;
            }

            return modelName;
        }

        /// <summary>
        /// Checks the connectivity of the camera you found.
        /// </summary>
        /// <param name="address">Connection verification target address.</param>
        /// <param name="isV4">Check whether the address is an IPv4 address.If it is set to false, it is determined as an IPv6 address.</param>
        /// <returns>true if the connection criteria are met, false if the connection conditions are not met.</returns>
        private bool CanConnect(string address, bool isV4)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            // Check whether the system permits connection.
            // システムが接続許可するかを判定する。
            var confirmUri = this.ToConfirmUri(address, isV4);
            IHttpCommnunication communication;
            lock (this._lockClientTable)
            {
                // One HTTP client is kept per address and reused by later searches; entries are
                // never removed.
                if (this._clientTable.ContainsKey(address))
                {
                    communication = this._clientTable[address];
                }
                else
                {
                    communication = new HttpCommunication();
                    this._clientTable.Add(address, communication);
                }
            }

            try
            {
                // Blocks on the async request; failures arrive wrapped in AggregateException by
                // .Result.
                var response = communication.SendRequest(new Uri(confirmUri)).Result;
                // 401 counts as reachable: the camera answered and only wants credentials.
                return response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.OK;
            }
            catch (AggregateException)
            {
                return false;
            }
        }

        /// <summary>
        /// Convert connection URI for connection verification.
        /// </summary>
        /// <param name="address">Connection destination address.</param>
        /// <param name="isV4">Is the address IPv4?</param>
        /// <returns>Connection verification URI.</returns>
        private string ToConfirmUri(string address, bool isV4)
        {
            if (!isV4)
            {
                return "http://[" + address + "]/admin/-set-?el=aa00";
            }

            return "http://" + address + "/admin/-set-?el=aa00";
        }

        /// <summary>
        /// Checks the connectivity of the camera you found.
        /// </summary>
        /// <param name="address">Connection verification target address.</param>
        /// <returns>Connection possible flag.True is connectable. False is that cannot connect.</returns>
        private bool CanConnect(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            try
            {
                // Ping timeout in milliseconds, used for link-local addresses.
                var timeout = 120;
                using var ping = new Ping();
                var reply = ping.Send(address, timeout);
                return reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                return false;
            }
        }

        private Device? ConvertStringToDevice(string? str)
        {
            return
                str switch
                {
                    string s when s.ToLower() == "" => Device.None,
                    string s when s.ToLower() == "camera" => Device.Camera,
                    string s when s.ToLower() == "controller" => Device.Controller,
                    null => null,
                    _ => Device.Undefined,
                };
        }

        private CameraType? ConvertStringToCameraType(string? str)
        {
            return
                str switch
                {
                    string s when s.ToLower() == "" => CameraType.None,
                    string s when s.ToLower() == "ptz" => CameraType.Ptz,
                    string s when s.ToLower() == "video" => CameraType.Video,
                    string s when s.ToLower() == "ceos" => CameraType.Ceos,
                    null => null,
                    _ => CameraType.Undefined,
                };
        }
    }
}
