/*
 * File categories; values run implicitly from DentalCaseFile = 0 to AssemblyFile = 4.
 */
using System;


namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum FileType
    {
        DentalCaseFile=0,
        AdditionalFile,
        ChatFile,
        AvatarFile,
        AssemblyFile
    }
}
