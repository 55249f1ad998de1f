namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the selection state of a tooth
    /// </summary>
    public enum ToothSelectionState
    {
        /// <summary>
        /// Ignore is 0, so default(ToothSelectionState) is Ignore rather than Default.
        /// </summary>
        Ignore = 0,
        Default = 1,
        Focus = 2,
        Selected = 3,
        Marked = 4
    }
}
