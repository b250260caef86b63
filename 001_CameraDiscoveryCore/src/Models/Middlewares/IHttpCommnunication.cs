using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace CameraDiscoveryCore.Models.Middlewares
{
    /// <summary>
    /// Provides an interface for Http Communication.
    /// </summary>
    public interface IHttpCommnunication
    {
        /// <summary>
        /// Send the http reqest.
        /// </summary>
        /// <param name="uri">Send to uri.</param>
        /// <returns>The http response.</returns>
        Task<HttpResponseMessage> SendRequest(Uri uri);
    }
}
