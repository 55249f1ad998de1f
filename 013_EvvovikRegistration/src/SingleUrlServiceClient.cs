/*
 * Service client bound to one fixed address, which the constructor normalizes to end with a slash.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evvovik.Net.Http;

namespace Evvovik.Registration
{
    public class SingleUrlServiceClient : ServiceClientBase, IServiceClient
    {
        public List<Uri> Addresses { get; }

        public SingleUrlServiceClient(ILogger logger, IHttpClientFactory clientFactory, Uri address, string accessToken = null)
            : base(logger, clientFactory, accessToken)
        {
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }

            var str = address.ToString();
            if (!str.EndsWith("/"))
            {
                address = new Uri(str + "/");
            }

            Addresses = new List<Uri> { address };
        }

        /// <summary>
        /// Every request goes to the single stored address, with no retry or fallback to another
        /// one.
        /// </summary>
        protected override async Task<ServiceClientResult<T>> DoRequest<T>(Func<Uri, Task<ServiceClientResult<T>>> action, CancellationToken cancellationToken)
        {
            return await action(Addresses[0]);
        }
    }
}
