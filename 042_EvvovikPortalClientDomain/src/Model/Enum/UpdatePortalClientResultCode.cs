/*
 * Outcomes of a portal client update: LatestVersionInstalled (1), UpdateNeeded (2), or a session
 * or failure code.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UpdatePortalClientResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        LatestVersionInstalled = 1,
        UpdateNeeded = 2,
        InvalidSession = 3,
        UpdatePortalClientFailed = 4,
    }
}
