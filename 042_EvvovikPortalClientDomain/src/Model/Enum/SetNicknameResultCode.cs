/*
 * Outcome codes for setting a nickname, valued -1 to 4, with Unknown (0) as the default.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum SetNicknameResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        SetNicknameSuccessful = 1,
        SetNicknameFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
    }
}
