/*
 * Base for repositories that call an HTTP service: subclasses post objects as JSON or issue GET
 * requests with query parameters built from a dictionary, both through one HttpClient shared by
 * every instance. Each call logs the address before sending and the response body afterwards
 * through the supplied message handler.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Text;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain;


namespace Evvovik.PortalClient.DataService.Repository
{
    public abstract class HttpBaseRepository
    {
        /// <summary>
        /// Static, so every subclass instance sends through this same client.
        /// </summary>
        protected static HttpClient httpClient = new HttpClient();
        private readonly IMessageHandler messageHandler;

        protected HttpBaseRepository(IMessageHandler messageHandler)
        {
            this.messageHandler = messageHandler;
        }

        protected virtual async Task<HttpResponseMessage> postContentAsync(string address, object content)
        {
            messageHandler.LogDebug("calling post with " + address);
            HttpResponseMessage response = await httpClient.PostAsJsonAsync(address, content);
            // The body is read into text for the debug log before the response is handed to the
            // caller.
            messageHandler.LogDebug("retrieved data from " + address + " with value: " + response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
            return response;
        }

        protected virtual async Task<HttpResponseMessage> getAsync(string address, Dictionary<string, string> values)
        {
            messageHandler.LogDebug("calling get with " + address);
            HttpResponseMessage response = await httpClient.GetAsync(createQueryString(address, values));
            messageHandler.LogDebug("retrieved data from " + address + " with value: " + response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
            return response;
        }

        /// <summary>
        /// For address "a" and values {x:1, y:2} this yields "a?x=1&amp;y=2"; with no values it
        /// yields "a".
        /// </summary>
        protected virtual string createQueryString(string address, Dictionary<string, string> values)
        {
            StringBuilder uri = new StringBuilder();
            uri.Append(address + "?");
            foreach (var item in values)
            {
                uri.Append(item.Key + "=" + item.Value + "&");
            }
            // Drops the trailing '&', or the '?' when the dictionary is empty.
            uri.Remove(uri.Length - 1, 1);
            return uri.ToString();
        }

    }
}
