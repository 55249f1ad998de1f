namespace Evvovik.Registration
{
    /// <summary>
    /// Factory interface used for creating <see cref="ServiceProvider"/>.
    /// </summary>
    public interface IServiceProviderFactory
    {
        /// <summary>Creates the provider.</summary>
        /// <param name="info">The service info.</param>
        ServiceProvider CreateProvider(ServiceInfo info);
    }
}
