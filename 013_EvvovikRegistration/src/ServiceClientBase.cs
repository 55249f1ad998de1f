// The base of SingleUrlServiceClient and MultiUrlServiceClient is not in the code base; written
// from IServiceClient (whose members it implements) and the calls of its subclasses and RegistrationClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Evvovik.Net.Http;
using Thinktecture.Net.Http;

namespace Evvovik.Registration
{
    /// <summary>The converted result of a request and, when left open, its response.</summary>
    public class ServiceClientResult<T>
    {
        public T Value { get; }
        /// <summary>
        /// Null unless the request succeeded and the caller asked to leave the response open; in
        /// that case the caller disposes it.
        /// </summary>
        public IHttpResponseMessage Response { get; }

        public ServiceClientResult(T value, IHttpResponseMessage response)
        {
            Value = value;
            Response = response;
        }
    }

    /// <summary>
    /// Sends requests relative to the address that the subclass picks in DoRequest. A non-success
    /// answer becomes a RemoteCallException.
    /// </summary>
    public abstract class ServiceClientBase
    {
        /// <summary>Header that a service sets when its own action produced the answer.</summary>
        public const string FromEvvovikServiceActionHeader = "X-Evvovik-Service-Action";

        /// <summary>
        /// A new client comes from this factory for each request, in CreateHttpClient.
        /// </summary>
        private readonly IHttpClientFactory _clientFactory;
        /// <summary>
        /// When this token is non-empty, every client gets an Authorization header of the Bearer
        /// scheme; a null or empty token sends none.
        /// </summary>
        private readonly string _accessToken;
        /// <summary>
        /// Guarded by a lock because SetDefaultHeader can run while CreateHttpClient copies the
        /// entries onto a new client.
        /// </summary>
        private readonly Dictionary<string, string> _defaultHeaders = new Dictionary<string, string>();

        protected ILogger Logger { get; }

        protected ServiceClientBase(ILogger logger, IHttpClientFactory clientFactory, string accessToken = null)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _accessToken = accessToken;
        }

        /// <summary>
        /// Send puts all of its per-request work into action, so a subclass decides which base
        /// address or addresses to call it with and what to return.
        /// </summary>
        protected abstract Task<ServiceClientResult<T>> DoRequest<T>(Func<Uri, Task<ServiceClientResult<T>>> action, CancellationToken cancellationToken);

        /// <summary>
        /// Every Post and PostResult overload ends in PostResult; the shorter ones pass
        /// leaveResponseOpen false and ResponseContentRead.
        /// </summary>
        public Task Post(string relativeUrl, IHttpContent content, CancellationToken cancellationToken)
            => Post(relativeUrl, content, false, HttpCompletionOption.ResponseContentRead, cancellationToken);

        /// <summary>
        /// With no selector, the body is ignored and the value is null, but a non-success status
        /// still throws RemoteCallException.
        /// </summary>
        public Task Post(string relativeUrl, IHttpContent content, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => PostResult(relativeUrl, content, c => Task.FromResult<object>(null), leaveResponseOpen, httpCompletionOption, cancellationToken);

        public Task<T> Post<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken)
            => Post(relativeUrl, content, selector, false, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public async Task<T> Post<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => (await PostResult(relativeUrl, content, selector, leaveResponseOpen, httpCompletionOption, cancellationToken)).Value;

        public Task<ServiceClientResult<T>> PostResult<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken)
            => PostResult(relativeUrl, content, selector, false, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public Task<ServiceClientResult<T>> PostResult<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => Send(HttpMethod.Post, relativeUrl, QueryString.Empty, content, null, selector, leaveResponseOpen, httpCompletionOption, cancellationToken);

        /// <summary>
        /// Every Get overload ends in the seven-argument Get, which calls GetResult with no request
        /// callback and returns only the value.
        /// </summary>
        public Task<T> Get<T>(string relativeUrl, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken)
            => Get(relativeUrl, QueryString.Empty, selector, false, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public Task<T> Get<T>(string relativeUrl, Func<IHttpContent, Task<T>> selector, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => Get(relativeUrl, QueryString.Empty, selector, false, httpCompletionOption, cancellationToken);

        public Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken)
            => Get(relativeUrl, queryString, selector, false, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => Get(relativeUrl, queryString, selector, false, httpCompletionOption, cancellationToken);

        public Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, CancellationToken cancellationToken)
            => Get(relativeUrl, queryString, selector, leaveResponseOpen, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public async Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => (await GetResult(relativeUrl, queryString, null, selector, leaveResponseOpen, httpCompletionOption, cancellationToken)).Value;

        /// <summary>
        /// onRequestMessageCreated can change the request message, for example by adding headers,
        /// after its content is set and before it is sent.
        /// </summary>
        public Task<ServiceClientResult<T>> GetResult<T>(string relativeUrl, QueryString queryString, Action<IHttpRequestMessage> onRequestMessageCreated, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, CancellationToken cancellationToken)
            => GetResult(relativeUrl, queryString, onRequestMessageCreated, selector, leaveResponseOpen, HttpCompletionOption.ResponseContentRead, cancellationToken);

        public Task<ServiceClientResult<T>> GetResult<T>(string relativeUrl, QueryString queryString, Action<IHttpRequestMessage> onRequestMessageCreated, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
            => Send(HttpMethod.Get, relativeUrl, queryString, null, onRequestMessageCreated, selector, leaveResponseOpen, httpCompletionOption, cancellationToken);

        /// <summary>
        /// Builds a client for one request: the factory's client, then the bearer token, then a
        /// copy of the default headers.
        /// </summary>
        public IHttpClient CreateHttpClient()
        {
            var client = _clientFactory.CreateClient();

            if (!string.IsNullOrEmpty(_accessToken))
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
            }

            lock (_defaultHeaders)
            {
                foreach (var header in _defaultHeaders)
                {
                    // Removing first makes a value from SetDefaultHeader replace one the client
                    // already had instead of adding a second value; TryAddWithoutValidation then
                    // skips the header format checks.
                    client.DefaultRequestHeaders.Remove(header.Key);
                    client.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return client;
        }

        public async Task<RemoteCallException> BuildException(IHttpResponseMessage response, Uri url)
        {
            // For a 404 with the body "missing", the inner message reads "404 NotFound: missing";
            // a response with no content adds an empty body.
            var body = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync();
            // Only the presence of the header counts; its value is not read.
            var fromServiceAction = response.Headers.Contains(FromEvvovikServiceActionHeader);
            return new RemoteCallException(response.StatusCode, url, fromServiceAction, new HttpRequestException($"{(int)response.StatusCode} {response.StatusCode}: {body}"));
        }

        public void SetDefaultHeader(string key, string value)
        {
            lock (_defaultHeaders)
            {
                // A later call with the same key overwrites the earlier value; only clients
                // created afterwards get it, since CreateHttpClient copies the headers when it
                // builds a client.
                _defaultHeaders[key] = value;
            }
        }

        private Task<ServiceClientResult<T>> Send<T>(HttpMethod method, string relativeUrl, QueryString queryString, IHttpContent content, Action<IHttpRequestMessage> onRequestMessageCreated, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken)
        {
            // Checked before DoRequest, so a null selector fails at once rather than inside each
            // attempt.
            if (selector == null)
            {
                throw new ArgumentNullException(nameof(selector));
            }

            return DoRequest(async baseUrl =>
            {
                var url = new Uri(baseUrl, relativeUrl + queryString);
                var client = CreateHttpClient();
                IHttpResponseMessage response = null;
                try
                {
                    // The request message is disposed once the response has arrived, before the
                    // status is checked.
                    using (var request = new HttpRequestMessageAdapter(method, url))
                    {
                        request.Content = content;
                        onRequestMessageCreated?.Invoke(request);
                        response = await client.SendAsync(request, httpCompletionOption, cancellationToken);
                    }

                    // A non-success status becomes a RemoteCallException built from the body; the
                    // finally block then disposes the response and the client.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw await BuildException(response, url);
                    }

                    // The selector reads the content while the response is still open; with
                    // leaveResponseOpen set, the response is handed back so the caller can keep
                    // reading it, for example a stream when ResponseHeadersRead was used.
                    return new ServiceClientResult<T>(await selector(response.Content), leaveResponseOpen ? response : null);
                }
                finally
                {
                    // The response and the client are kept only when the caller asked to leave the
                    // response open and a success response exists; a closed request, a failure
                    // status or an exception thrown before any response disposes both.
                    if (!leaveResponseOpen || response == null || !response.IsSuccessStatusCode)
                    {
                        response?.Dispose();
                        client.Dispose();
                    }
                }
            }, cancellationToken);
        }
    }
}
