namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// The kind of workflow the client runs in; 044's order data reads it to treat redirected orders
    /// of the `InLab` workflow. No file held it.
    /// </summary>
    public enum WorkflowType
    {
        Default,
        InLab
    }
}
