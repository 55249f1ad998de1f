// Stands for the Thinktecture.Net.Http.Abstractions library: interfaces over System.Net.Http's client,
// request, response and content, with adapters that forward to the real System.Net.Http objects.
// Written from the calls of Evvovik.Registration (013) only.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Thinktecture.Net.Http
{
    /// <summary>
    /// The library's IHttpContent mirrors HttpContent more fully, with ReadAsByteArrayAsync and
    /// CopyToAsync among others, which this stub leaves out.
    /// </summary>
    public interface IHttpContent : IDisposable
    {
        HttpContent InnerContent { get; }
        HttpContentHeaders Headers { get; }
        Task<string> ReadAsStringAsync();
        Task<Stream> ReadAsStreamAsync();
    }

    public interface IHttpRequestMessage : IDisposable
    {
        HttpRequestMessage InnerMessage { get; }
        HttpMethod Method { get; set; }
        Uri RequestUri { get; set; }
        HttpRequestHeaders Headers { get; }
        IHttpContent Content { get; set; }
    }

    public interface IHttpResponseMessage : IDisposable
    {
        HttpStatusCode StatusCode { get; }
        bool IsSuccessStatusCode { get; }
        HttpResponseHeaders Headers { get; }
        IHttpContent Content { get; }
        IHttpResponseMessage EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Only three calls are declared, each needing a token; the library's IHttpClient mirrors
    /// HttpClient, so other overloads, such as those taking a string address, and PutAsync and
    /// DeleteAsync are absent in this stub.
    /// </summary>
    public interface IHttpClient : IDisposable
    {
        HttpRequestHeaders DefaultRequestHeaders { get; }
        Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken);
        Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken);
        Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken);
    }

    public class HttpContentAdapter : IHttpContent
    {
        public HttpContent InnerContent { get; }
        public HttpContentHeaders Headers => InnerContent.Headers;

        public HttpContentAdapter(HttpContent content)
        {
            InnerContent = content ?? throw new ArgumentNullException(nameof(content));
        }

        public Task<string> ReadAsStringAsync() => InnerContent.ReadAsStringAsync();
        public Task<Stream> ReadAsStreamAsync() => InnerContent.ReadAsStreamAsync();
        public void Dispose() => InnerContent.Dispose();
    }

    public class HttpRequestMessageAdapter : IHttpRequestMessage
    {
        private IHttpContent _content;

        public HttpRequestMessage InnerMessage { get; }

        public HttpRequestMessageAdapter(HttpMethod method, Uri requestUri)
        {
            InnerMessage = new HttpRequestMessage(method, requestUri);
        }

        public HttpMethod Method { get => InnerMessage.Method; set => InnerMessage.Method = value; }
        public Uri RequestUri { get => InnerMessage.RequestUri; set => InnerMessage.RequestUri = value; }
        public HttpRequestHeaders Headers => InnerMessage.Headers;

        public IHttpContent Content
        {
            get => _content;
            set
            {
                _content = value;
                InnerMessage.Content = value?.InnerContent;
            }
        }

        public void Dispose() => InnerMessage.Dispose();
    }

    public class HttpResponseMessageAdapter : IHttpResponseMessage
    {
        private readonly HttpResponseMessage _response;

        public HttpResponseMessageAdapter(HttpResponseMessage response)
        {
            _response = response ?? throw new ArgumentNullException(nameof(response));
            Content = response.Content == null ? null : new HttpContentAdapter(response.Content);
        }

        public HttpStatusCode StatusCode => _response.StatusCode;
        public bool IsSuccessStatusCode => _response.IsSuccessStatusCode;
        public HttpResponseHeaders Headers => _response.Headers;
        public IHttpContent Content { get; }

        public IHttpResponseMessage EnsureSuccessStatusCode()
        {
            _response.EnsureSuccessStatusCode();
            return this;
        }

        public void Dispose() => _response.Dispose();
    }

    public class HttpClientAdapter : IHttpClient
    {
        private readonly HttpClient _client;

        public HttpClientAdapter(HttpClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public HttpRequestHeaders DefaultRequestHeaders => _client.DefaultRequestHeaders;

        public async Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken)
            => new HttpResponseMessageAdapter(await _client.GetAsync(requestUri, cancellationToken).ConfigureAwait(false));

        public async Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken)
            => new HttpResponseMessageAdapter(await _client.PostAsync(requestUri, content?.InnerContent, cancellationToken).ConfigureAwait(false));

        public async Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
            => new HttpResponseMessageAdapter(await _client.SendAsync(request.InnerMessage, completionOption, cancellationToken).ConfigureAwait(false));

        public void Dispose() => _client.Dispose();
    }
}
