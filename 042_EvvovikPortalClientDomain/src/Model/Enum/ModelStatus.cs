namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// None is 0, so a model with no status set reads as None.
    /// </summary>
    public enum ModelStatus
    {
        None,
        Preview3DModelConfirm,
        Hide3DModelConfirm,
        Preview3DModelFailed,
        Hide3DModelFailed,
    }
}
