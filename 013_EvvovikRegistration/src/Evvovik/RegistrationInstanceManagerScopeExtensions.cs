using Autofac;
using Evvovik.Registration;
using System;

namespace Evvovik
{
    /// <summary>
    /// Defines extension methods on the <see cref="IInstanceManagerScope"/>.
    /// </summary>
    public static class RegistrationInstanceManagerScopeExtensions
    {
        /// <summary>
        /// Gets the service provider to be used for a specific service.
        /// </summary>
        /// <remarks>The <see cref="IServiceProviderFactory"/> is used to create the provider.</remarks>
        /// <param name="scope">The scope that is used to resolve the service provider factory.</param>
        /// <param name="serviceInfo">The service information needed to create the service provider.</param>
        public static ServiceProvider GetServiceProvider(this IInstanceManagerScope scope, ServiceInfo serviceInfo)
        {
            // Resolution fails with ComponentNotRegisteredException when AddServiceProvider was
            // never called. It is rethrown with a message naming the missing setup call.
            try
            {
                IServiceProviderFactory serviceProviderFactory = scope.Scope.Resolve<IServiceProviderFactory>();
                return serviceProviderFactory.CreateProvider(serviceInfo);
            }
            catch (Autofac.Core.Registration.ComponentNotRegisteredException ex)
            {
                // The original exception is kept as the inner exception.
                throw new InvalidOperationException($"Service provider could not be created. Make sure you have called the extension method {nameof(RegistrationInstanceManagerConfigurationExtensions.AddServiceProvider)} on the InstanceManagerConfiguration.", ex);
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ServiceConsumer"/>.
        /// </summary>
        /// <param name="scope">The scope that is used to create the consumer.</param>
        public static IServiceConsumer GetServiceConsumer(this IInstanceManagerScope scope)
        {
            // A new consumer is created on every call because IServiceConsumer is registered per
            // dependency.
            try
            {
                return scope.Scope.Resolve<IServiceConsumer>();
            }
            catch (Autofac.Core.Registration.ComponentNotRegisteredException ex)
            {
                throw new InvalidOperationException($"Service consumer could not be created. Make sure you have called the extension method {nameof(RegistrationInstanceManagerConfigurationExtensions.AddServiceConsumer)} on the InstanceManagerConfiguration.", ex);
            }
        }
    }
}
