namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the jaw type
    /// </summary>
    public enum JawType
    {
        /// <summary>
        /// Unknown is -1, so default(JawType) is UpperJaw, not Unknown.
        /// </summary>
        Unknown = -1,
        UpperJaw = 0,
        LowerJaw = 1,
        FullJaw = 2
    }
}
