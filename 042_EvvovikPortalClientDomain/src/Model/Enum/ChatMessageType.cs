using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie ChatMessageType von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum ChatMessageType
    {
        CompanyMessage = 0,
        UserMessage = 1
    }
}
