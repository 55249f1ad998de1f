/*
 * Creates a RegistrationClient for a given URL builder while sharing one HTTP client factory, so
 * callers such as ServiceConsumer can target a different server address on each call.
 */
using System;
using Evvovik.Net;
using Evvovik.Net.Http;

namespace Evvovik.Registration
{
    public class RegistrationClientFactory : IRegistrationClientFactory
    {
        private readonly IHttpClientFactory _clientFactory;

        public RegistrationClientFactory(IHttpClientFactory clientFactory)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        public IRegistrationClient CreateClient(UrlBuilder urlBuilder)
        {
            return new RegistrationClient(urlBuilder, _clientFactory);
        }
    }
}
