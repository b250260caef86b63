using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace CameraDiscoveryCore.Models.Middlewares
{
    /// <summary>
    /// Http Communication.
    /// </summary>
    public sealed class HttpCommunication : IHttpCommnunication, IDisposable
    {
        /// <summary>
        /// Created once per instance and reused for every request to that address.
        /// </summary>
        private readonly HttpClient _client;
        private bool _disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpCommunication"/> class.
        /// </summary>
        public HttpCommunication()
        {
            this._client = new HttpClient();
        }

        /// <summary>
        /// Send the http reqest.
        /// </summary>
        /// <param name="uri">Send to uri.</param>
        /// <returns>The http response.</returns>
        public Task<HttpResponseMessage> SendRequest(Uri uri)
        {
            return this._client.GetAsync(uri);
        }

        /// <summary>
        /// Releases the resources used by the HttpCommunication.
        /// </summary>
        public void Dispose()
        {
            // Second calls do nothing, so Dispose may be called more than once.
            if (!this._disposed)
            {
                this._client.Dispose();
                this._disposed = true;
            }
        }
    }
}
