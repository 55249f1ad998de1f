/*
 * Base for repositories that call an HTTP service. Subclasses send a body as JSON by POST, or
 * key/value pairs as a GET query string. Both calls log the request address and the response body
 * through the injected handler. Both turn a cancellation into a 400 response instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain;

namespace Evvovik.PortalClient.DataService.Repository
{
    public abstract class HttpBaseRepository
    {
        private readonly IMessageHandler messageHandler;
        /// <summary>
        /// Static, so one client is shared by every instance of every subclass.
        /// </summary>
        protected static HttpClient httpClient = new HttpClient();

        protected HttpBaseRepository(IMessageHandler messageHandler)
        {
            this.messageHandler = messageHandler;
        }

        protected virtual async Task<HttpResponseMessage> postContentAsync(String address, object content, CancellationToken ct = default)
        {
            messageHandler.LogDebug("calling post with " + address);
            // Returned unchanged if the call is canceled, so callers get status 400 rather than an
            // exception; any other exception still propagates.
            HttpResponseMessage retVal = new HttpResponseMessage(HttpStatusCode.BadRequest);
            try
            {
                retVal = await httpClient.PostAsJsonAsync(address, content, ct);
                // The response body is read into a string here only for the log message.
                messageHandler.LogDebug("retrieved data from " + address + " with value: " + retVal.Content.ReadAsStringAsync().GetAwaiter().GetResult());
            }
            catch (TaskCanceledException)
            {
                messageHandler.LogInfo("task was user-canceled during calling address: " + address);
            }
            return retVal;
        }

        protected virtual async Task<HttpResponseMessage> getAsync(String address, Dictionary<String, String> values, CancellationToken ct = default)
        {
            messageHandler.LogDebug("calling get with " + address);
            HttpResponseMessage retVal = new HttpResponseMessage(HttpStatusCode.BadRequest);
            try
            {
                // The URL is built before sending; values must not be null, since the foreach in
                // createQueryString would throw.
                retVal = await httpClient.GetAsync(createQueryString(address, values), ct);
                messageHandler.LogDebug("retrieved data from " + address + " with value: " + retVal.Content.ReadAsStringAsync().GetAwaiter().GetResult());
            }
            catch (TaskCanceledException)
            {
                messageHandler.LogInfo("task was user-canceled during calling address: " + address);
            }
            return retVal;
        }

        protected virtual string createQueryString(String address, Dictionary<String, String> values)
        {
            StringBuilder target= new StringBuilder();
            target.Append(address + "?");
            foreach (KeyValuePair<String, String> element in values)
            {
                // Keys and values are appended exactly as given.
                target.Append(element.Key + "=" + element.Value + "&");
            }
            // Drops the last character. Address "api/x" with values {a:1, b:2} gives
            // "api/x?a=1&b=2&", which becomes "api/x?a=1&b=2". With no values the "?" is removed
            // instead, leaving "api/x".
            target.Remove(target.Length - 1, 1);
            return target.ToString();
        }
    }
}
