namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the state of a customer account
    /// </summary>
    public enum CustomerState
    {
        /// <summary>
        /// Unknown is 0, so a new Customer's state reads Unknown until it is set.
        /// </summary>
        Unknown = 0,
        Activated = 1,
        Disabled = 2,
        Pending = 3
    }
}
