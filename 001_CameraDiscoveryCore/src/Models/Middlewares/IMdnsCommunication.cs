using System;
using System.Net.NetworkInformation;
using Makaretu.Dns;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;

namespace CameraDiscoveryCore.Models.Middlewares
{
    /// <summary>
    /// Provides an interface for MDNS communications.
    /// </summary>
    public interface IMdnsCommunication : IDisposable
    {
        /// <summary>
        /// MDNSNetworkInterfaceDiscoveredEvent.
        /// </summary>
        event EventHandler<NetworkInterfaceEventArgs>? MdnsNetworkInterfaceDiscoveredEvent;

        /// <summary>
        /// SDServiceDiscoveredEvent.
        /// </summary>
        event EventHandler<DomainName>? SdServiceDiscoveredEvent;

        /// <summary>
        /// MDNSAnswerReceivedEvent.
        /// </summary>
        event EventHandler<MessageEventArgs>? MdnsAnswerReceivedEvent;

        /// <summary>
        /// MDNS start.
        /// </summary>
        void MdnsStart();

        /// <summary>
        /// Query all services.
        /// </summary>
        void QueryAllServices();

        /// <summary>
        /// Send MDNS query.
        /// </summary>
        /// <param name="serviceName">Target service name.</param>
        void SendQuery(DomainName serviceName);
    }
}
