/*
 * Wraps a multicast DNS service and a service-discovery object built on it, and re-raises their
 * interface-discovered, service-discovered and answer-received events through its own three
 * events, so callers subscribe only to this class. The constructor creates both objects and hooks
 * the private forwarders. MdnsStart starts the service, and QueryAllServices and SendQuery send
 * queries whose replies come back through those events. Dispose unhooks the forwarders, then
 * releases and nulls both objects.
 */
using System;
using System.Net.NetworkInformation;
using Makaretu.Dns;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;

namespace CameraDiscoveryCore.Models.Middlewares
{
    /// <summary>
    /// Provides the function to operate MDNS Communications.
    /// </summary>
    public sealed class MdnsCommunication : IMdnsCommunication, IDisposable
    {
        /// <summary>
        /// Both fields are null only after Dispose, so the methods that dereference them with !
        /// throw NullReferenceException if called after disposal.
        /// </summary>
        private MulticastService? _mdns;
        private ServiceDiscovery? _discovery;
        private bool _disposed = false;

        public MdnsCommunication()
        {
            this._mdns = new MulticastService();
            this._discovery = new ServiceDiscovery(this._mdns);
            this._mdns.NetworkInterfaceDiscovered += this.OnInterfaceDiscovered;
            this._discovery.ServiceDiscovered += this.OnServiceDiscovered;
            this._mdns.AnswerReceived += this.OnAnswerReceived;
        }

        /// <summary>
        /// MDNSNetworkInterfaceDiscoveredEvent.
        /// </summary>
        public event EventHandler<NetworkInterfaceEventArgs>? MdnsNetworkInterfaceDiscoveredEvent;

        /// <summary>
        /// SDServiceDiscoveredEvent.
        /// </summary>
        public event EventHandler<DomainName>? SdServiceDiscoveredEvent;

        /// <summary>
        /// MDNSAnswerReceivedEvent.
        /// </summary>
        public event EventHandler<MessageEventArgs>? MdnsAnswerReceivedEvent;

        /// <summary>
        /// MDNS start.
        /// </summary>
        public void MdnsStart()
        {
            this._mdns!.Start();
        }

        /// <summary>
        /// Query all services.
        /// </summary>
        public void QueryAllServices()
        {
            this._discovery!.QueryAllServices();
        }

        /// <summary>
        /// Send MDNS query.
        /// </summary>
        /// <param name="serviceName">Target service name.</param>
        public void SendQuery(DomainName serviceName)
        {
            // Asks for PTR records of the given service name; replies reach callers through
            // MdnsAnswerReceivedEvent.
            this._mdns!.SendQuery(name: serviceName, type: DnsType.PTR);
        }

        /// <summary>
        /// Releases the resources used by the MdnsCommunication.
        /// </summary>
        public void Dispose()
        {
            // The flag turns a second Dispose into a no-op; without it the ! dereferences below
            // would hit the nulled fields.
            if (!this._disposed)
            {
                this._mdns!.AnswerReceived -= this.OnAnswerReceived;
                this._discovery!.ServiceDiscovered -= this.OnServiceDiscovered;
                this._mdns!.NetworkInterfaceDiscovered -= this.OnInterfaceDiscovered;
                // The discovery object is disposed first, before the multicast service it was
                // built on is stopped and disposed.
                this._discovery!.Dispose();
                this._mdns!.Stop();
                this._mdns!.Dispose();
                this._discovery = null;
                this._mdns = null;
                this._disposed = true;
            }
        }

        private void OnInterfaceDiscovered(object? sender, NetworkInterfaceEventArgs e)
        {
            // The null-conditional call skips forwarding when nothing is subscribed, as after
            // DiscoveryMiddleware removes its handlers.
            this.MdnsNetworkInterfaceDiscoveredEvent?.Invoke(sender, e);
        }

        private void OnServiceDiscovered(object? sender, DomainName e)
        {
            this.SdServiceDiscoveredEvent?.Invoke(sender, e);
        }

        private void OnAnswerReceived(object? sender, MessageEventArgs e)
        {
            this.MdnsAnswerReceivedEvent?.Invoke(sender, e);
        }
    }
}
