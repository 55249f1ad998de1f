using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.Net.Http;
using Thinktecture.Net.Http;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace Evvovik.Registration
{
    /// <summary>
    /// Interface for service clients.
    /// </summary>
    public interface IServiceClient
    {
        /// <summary>
        /// Gets the addresses of the service this client talks to; the relativeUrl passed to the
        /// Post, Get, PostResult and GetResult methods names a path on the service rather than a
        /// full address. The property has only a getter, so callers cannot swap in a different list
        /// object. Because it returns a List rather than a read-only view, though, callers can
        /// still add, remove or reorder its entries, and anything that reads the same instance will
        /// see those changes.
        /// </summary>
        List<Uri> Addresses { get;}

        /// <summary>Sends a POST requests to a specific URL.</summary>
        /// <returns>A task instance representing the POST result.</returns>
        /// <param name="relativeUrl">The URL to use for POST request.</param>
        /// <param name="content">Content to POST.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the POST operation.</param>
        Task Post(string relativeUrl, IHttpContent content, CancellationToken cancellationToken);

        /// <summary>Sends a POST requests to a specific URL.</summary>
        /// <returns>A task instance representing the POST result.</returns>
        /// <param name="relativeUrl">The URL to use for POST request.</param>
        /// <param name="content">Content to POST.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the POST operation.</param>
        Task Post(string relativeUrl, IHttpContent content, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Sends a POST requests to a specific URL using a selector function.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the POST result using the selector function.</returns>
        /// <param name="relativeUrl">The URL to use for POST request.</param>
        /// <param name="content">Content to POST.</param>
        /// <param name="selector">A selector function used for converting the results.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the POST operation.</param>
        Task<T> Post<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken);

        /// <summary>Sends a POST requests to a specific URL using a selector function.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the POST result using the selector function.</returns>
        /// <param name="relativeUrl">The URL to use for POST request.</param>
        /// <param name="content">Content to POST.</param>
        /// <param name="selector">A selector function used for converting the results.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the POST operation.</param>
        Task<T> Post<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Sends a POST requests and returns the response.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the POST result.</returns>
        /// <param name="relativeUrl">The URL to use for POST request.</param>
        /// <param name="content">Content to POST.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the POST operation.</param>
        Task<ServiceClientResult<T>> PostResult<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken);

        /// <summary>Sends a POST requests and returns the response.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the POST result.</returns>
        /// <param name="relativeUrl">The URL to use for POST request.</param>
        /// <param name="content">Content to POST.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the POST operation.</param>
        Task<ServiceClientResult<T>> PostResult<T>(string relativeUrl, IHttpContent content, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Sends a GET request.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<T> Get<T>(string relativeUrl, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken);

        /// <summary>Sends a GET request.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<T> Get<T>(string relativeUrl, Func<IHttpContent, Task<T>> selector, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Sends a GET request.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="queryString">Query string used to complete the URL.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, CancellationToken cancellationToken);

        /// <summary>Sends a GET request.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="queryString">Query string used to complete the URL.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Sends a GET request.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="queryString">Query string used to complete the URL.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, CancellationToken cancellationToken);

        /// <summary>Sends a GET request.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="queryString">Query string used to complete the URL.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<T> Get<T>(string relativeUrl, QueryString queryString, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Sends a GET request and returns the response.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="queryString">Query string used to complete the URL.</param>
        /// <param name="onRequestMessageCreated">The on request message created.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<ServiceClientResult<T>> GetResult<T>(string relativeUrl, QueryString queryString, Action<IHttpRequestMessage> onRequestMessageCreated, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, CancellationToken cancellationToken);

        /// <summary>Sends a GET request and returns the response.</summary>
        /// <typeparam name="T">The type of the result.</typeparam>
        /// <returns>A task instance representing the GET result.</returns>
        /// <param name="relativeUrl">The URL to use for GET request.</param>
        /// <param name="queryString">Query string used to complete the URL.</param>
        /// <param name="onRequestMessageCreated">The on request message created.</param>
        /// <param name="selector">A selector function used for converting the result.</param>
        /// <param name="leaveResponseOpen">If set to <c>true</c>, the response will not be closed/disposed
        /// automatically. That should only be set to <c>true</c> if the response is used in a <c>using</c>-block
        /// or you dispose the response manually!</param>
        /// <param name="httpCompletionOption">The HTTP completion option.</param>
        /// <param name="cancellationToken">The cancellation token used for cancelling the GET operation.</param>
        Task<ServiceClientResult<T>> GetResult<T>(string relativeUrl, QueryString queryString, Action<IHttpRequestMessage> onRequestMessageCreated, Func<IHttpContent, Task<T>> selector, bool leaveResponseOpen, HttpCompletionOption httpCompletionOption, CancellationToken cancellationToken);

        /// <summary>Creates the internal HTTP client.</summary>
        /// <returns>The instance of <see cref="IHttpClient"/> used internally in the ServiceClient.</returns>
        IHttpClient CreateHttpClient();

        /// <summary>Builds a <see cref="RemoteCallException"/> which can be used in throw-statements.</summary>
        /// <returns>The exception.</returns>
        /// <param name="response">The response.</param>
        /// <param name="url">The url used when calling the remote server.</param>
        Task<RemoteCallException> BuildException(IHttpResponseMessage response, Uri url);

        /// <summary>Sets default header to internal HTTP client</summary>
        /// <param name="key">The name of the header.</param>
        /// <param name="value">The value of the header.</param>
        void SetDefaultHeader(string key, string value);
    }
}
