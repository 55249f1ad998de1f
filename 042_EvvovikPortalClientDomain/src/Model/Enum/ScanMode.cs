/*
 * Flag set of scan modes; FreeFlow combined with GuidedScanning gives 3.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    [Flags]
    public enum ScanMode
    {
        FreeFlow = 1,
        GuidedScanning = 2,
    }
}
