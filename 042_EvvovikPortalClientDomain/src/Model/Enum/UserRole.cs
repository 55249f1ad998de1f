namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    /// <summary>
    /// Flags: PurchaserAndContractor (3) equals Purchaser | Contractor (1 | 2), so a test with
    /// HasFlag matches either part.
    /// </summary>
    [Flags]
    public enum UserRole
    {
        /// <summary>
        /// Zero means no role, and HasFlag(unknown) is always true.
        /// </summary>
        unknown = 0,
        Purchaser = 1,
        Contractor = 2,
        PurchaserAndContractor = 3,
        // named by the portal client's states managers (043)
        Chatuser = 4,
        Chatsupport = 8,
        Chatadmin = 16,
    }
}
