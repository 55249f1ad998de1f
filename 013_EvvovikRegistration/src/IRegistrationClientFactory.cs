namespace Evvovik.Registration
{
    /// <summary>
    /// Factory class found in a static container to support some outdated versions of the server extensions
    /// </summary>
    public interface IRegistrationClientFactory
    {
        /// <summary>
        /// Creates the client.
        /// </summary>
        /// <param name="urlBuilder">The URL builder.</param>
        /// <returns></returns>
        IRegistrationClient CreateClient(UrlBuilder urlBuilder);
    }
}
