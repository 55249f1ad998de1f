/*
 * HTTP client for a registration server that sends heartbeats, registers and unregisters services,
 * and lists registered ones. Each call creates a fresh HTTP client through CreateClient, sends
 * JSON and reads a JSON reply, then disposes both the client and the response. Apart from
 * SendHeartbeat, each call records the status code and a marker header before checking for
 * success. A failure can then be rethrown as RemoteCallException or, for connection problems, as a
 * more specific exception from GetBetterException. Endpoint addresses come from the UrlBuilder.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Evvovik.Discovery;
using Evvovik.Net;
using Evvovik.Net.Http;
using Thinktecture.Net.Http;

namespace Evvovik.Registration
{
    public class RegistrationClient : IRegistrationClient
    {
        private readonly UrlBuilder _urlBuilder;
        private readonly IHttpClientFactory _clientFactory;
        private readonly Uri _heartbeatUrl;

        public RegistrationClient(UrlBuilder urlBuilder, IHttpClientFactory clientFactory)
        {
            _urlBuilder = urlBuilder ?? throw new ArgumentNullException(nameof(urlBuilder));
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            // The heartbeat URL is resolved once and reused for every heartbeat.
            _heartbeatUrl = _urlBuilder.GetHeartbeatUrl();
        }

        /// <summary>
        /// Unlike the other calls, failures here are not wrapped. A non-success status throws
        /// HttpRequestException from EnsureSuccessStatusCode, and transport or cancellation errors
        /// reach the caller unchanged; for Heartbeat, that caller is its catch blocks.
        /// </summary>
        public async Task<HeartbeatResult> SendHeartbeat(Guid serviceId, CancellationToken cancellationToken)
        {
            using (var client = await CreateClient())
            using (var response = await client.PostAsync(_heartbeatUrl, new JsonContent(serviceId), cancellationToken))
            {
                response.EnsureSuccessStatusCode();

                return await response.Content.ReadAsJsonAsync<HeartbeatResult>();
            }
        }

        public async Task<Guid> RegisterService(RegistrationDataDto data, CancellationToken cancellationToken = default)
        {
            var uri = GetServiceUri("RegisterService");

            // Both keep their defaults, status 0 and false, when the request fails before any
            // response exists, so the resulting exception then carries no status.
            var statusCode = default(HttpStatusCode);
            var fromEvvovikAction = false;

            try
            {
                using (var client = await CreateClient())
                using (var response = await client.PostAsync(uri, new JsonContent(data), cancellationToken))
                {
                    // Header and status are captured before EnsureSuccessStatusCode so the catch
                    // blocks below can put them into the exception.
                    fromEvvovikAction = response.Headers.Contains(ServiceClientBase.FromEvvovikServiceActionHeader);
                    statusCode = response.StatusCode;

                    response.EnsureSuccessStatusCode();

                    return await response.Content.ReadAsJsonAsync<Guid>();
                }
            }
            catch (HttpRequestException ex)
            {
                throw GetBetterException(statusCode, uri, fromEvvovikAction, ex);
            }
            catch (Exception ex)
            {
                // Any other failure, including JSON reading errors and cancellation, is wrapped in
                // RemoteCallException with whatever status was captured.
                throw new RemoteCallException(statusCode, uri, fromEvvovikAction, ex);
            }
        }

        /// <summary>
        /// Virtual and asynchronous so a derived class can supply clients another way; the default
        /// wraps the factory's synchronous result.
        /// </summary>
        protected virtual Task<IHttpClient> CreateClient()
        {
            return Task.FromResult(_clientFactory.CreateClient());
        }

        public async Task UnregisterService(Guid uniqueId, CancellationToken cancellationToken = default)
        {
            var uri = GetServiceUri("UnregisterService");

            var statusCode = default(HttpStatusCode);
            var fromEvvovikAction = false;

            try
            {
                using (var client = await CreateClient())
                using (var response = await client.PostAsync(uri, new JsonContent(uniqueId), cancellationToken))
                {
                    fromEvvovikAction = response.Headers.Contains(ServiceClientBase.FromEvvovikServiceActionHeader);
                    statusCode = response.StatusCode;

                    response.EnsureSuccessStatusCode();
                }
            }
            catch (HttpRequestException ex)
            {
                throw GetBetterException(statusCode, uri, fromEvvovikAction, ex);
            }
            catch (Exception ex)
            {
                throw new RemoteCallException(statusCode, uri, fromEvvovikAction, ex);
            }
        }

        public async Task<List<RegisteredServiceDto>> ListServices(
            string searchTerm = null,
            bool fetchHostName = true,
            CancellationToken cancellationToken = default)
        {
            // QueryString.Add supplies the leading question mark. With fetchHostName true and
            // searchTerm "web", the requested path ends in ListServices/web?fetchHostName=True.
            var queryString = new QueryString()
                .Add("fetchHostName", fetchHostName.ToString());

            // A null or empty search term adds no path segment, so the plain ListServices path is
            // requested.
            var searchPath = string.IsNullOrEmpty(searchTerm) ? string.Empty : $"/{searchTerm}";
            var requestUri = GetServiceUri($"ListServices{searchPath}{queryString}");

            var statusCode = default(HttpStatusCode);
            var fromEvvovikAction = false;

            try
            {
                using (var client = await CreateClient())
                using (var response = await client.GetAsync(requestUri, cancellationToken))
                {
                    fromEvvovikAction = response.Headers.Contains(ServiceClientBase.FromEvvovikServiceActionHeader);
                    statusCode = response.StatusCode;

                    response.EnsureSuccessStatusCode();

                    return await response.Content.ReadAsJsonAsync<List<RegisteredServiceDto>>();
                }
            }
            catch (HttpRequestException ex)
            {
                throw GetBetterException(statusCode, requestUri, fromEvvovikAction, ex);
            }
            catch (Exception ex)
            {
                throw new RemoteCallException(statusCode, requestUri, fromEvvovikAction, ex);
            }
        }

        public async Task<List<RegisteredServiceBaseDto>> ListServicesBaseData(string searchTerm = null, CancellationToken cancellationToken = default)
        {
            var searchPath = string.IsNullOrEmpty(searchTerm) ? string.Empty : $"/{searchTerm}";
            // Same pattern as ListServices, but without the fetchHostName query parameter.
            var requestUri = GetServiceUri($"ListServicesBaseData{searchPath}");

            var statusCode = default(HttpStatusCode);
            var fromEvvovikAction = false;

            try
            {
                using (var client = await CreateClient())
                using (var response = await client.GetAsync(requestUri, cancellationToken))
                {
                    fromEvvovikAction = response.Headers.Contains(ServiceClientBase.FromEvvovikServiceActionHeader);
                    statusCode = response.StatusCode;

                    response.EnsureSuccessStatusCode();

                    return await response.Content.ReadAsJsonAsync<List<RegisteredServiceBaseDto>>();
                }
            }
            catch (HttpRequestException ex)
            {
                throw GetBetterException(statusCode, requestUri, fromEvvovikAction, ex);
            }
            catch (Exception ex)
            {
                throw new RemoteCallException(statusCode, requestUri, fromEvvovikAction, ex);
            }
        }

        /// <summary>
        /// Maps a transport failure to a more specific exception, and the caller throws whatever is
        /// returned.
        /// </summary>
        private Exception GetBetterException(HttpStatusCode statusCode, Uri uri, bool fromEvvovikAction, HttpRequestException ex)
        {
            const int errorWinHttpCannotConnect = 12029;

            // Only the low 16 bits of HResult are compared with the named WinHttp code; a match
            // yields ServerNotReachableException.
            if ((ex.HResult & 0xFFFF) == errorWinHttpCannotConnect)
            {
                return new ServerNotReachableException(uri, ex);
            }

            switch (ex.InnerException)
            {
                // A connect failure reported through an inner WebException is thrown directly from
                // here as ConnectionFailedException instead of being returned.
                case WebException wex when wex.Status == WebExceptionStatus.ConnectFailure:
                    throw new ConnectionFailedException(uri, ex);
            }

            // Everything else becomes RemoteCallException with the captured status and marker
            // flag.
            return new RemoteCallException(statusCode, uri, fromEvvovikAction, ex);
        }

        /// <summary>
        /// Every registration call passes the RegistrationService service name and, as the last
        /// argument, the method name plus any path and query.
        /// </summary>
        private Uri GetServiceUri(string methodName)
        {
            return _urlBuilder.GetServiceUrl("RegistrationService", methodName);
        }
    }
}
