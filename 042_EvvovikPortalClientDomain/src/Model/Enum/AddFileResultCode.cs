using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie AddFileResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum AddFileResultCode
    {
        /// <summary>
        /// Numbers come from the server and must not be renumbered.
        /// </summary>
        unknownError = -1,
        unknown = 0,
        AddFileSuccessful = 1,
        AddFileFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        FileTypeNotSupported = 5,
        FileSizeExceeded = 6
    }
}
