namespace Evvovik.PortalClient.Domain
{
    /// <summary>
    /// Handles an update of the customer account
    /// </summary>
    public delegate void CustomerAccountUpdatedEventHandler();
}
