namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the overlay type shown on a tooth
    /// </summary>
    public enum ToothOverlaySmartyType
    {
        /// <summary>
        /// None is 0, so it is the default overlay.
        /// </summary>
        None = 0,
        Missing = 1,
        ConnectorAnatomic = 2,
        ConnectorIntersection = 3,
        Attachment = 4,
        Bar = 5
    }
}
