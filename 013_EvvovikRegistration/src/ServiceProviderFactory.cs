/*
 * Creates a ServiceProvider for a given ServiceInfo through an injected delegate, which supplies
 * all other dependencies; a null delegate is rejected at construction and a null info at each
 * call.
 */
using System;

namespace Evvovik.Registration
{
    public class ServiceProviderFactory : IServiceProviderFactory
    {
        private readonly Func<ServiceInfo, ServiceProvider> _providerFactory;

        public ServiceProviderFactory(Func<ServiceInfo, ServiceProvider> providerFactory)
        {
            _providerFactory = providerFactory ?? throw new ArgumentNullException(nameof(providerFactory));
        }

        public ServiceProvider CreateProvider(ServiceInfo info)
        {
            if (info is null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            return _providerFactory.Invoke(info);
        }
    }
}
