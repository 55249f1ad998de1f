/*
 * Reports whether deleting an additional-order-information template worked, together with the
 * session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsDeleteAdditionalOrderInformationTemplateResult : IResult
{
    public wsDeleteAdditionalOrderInformationTemplateResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public Guid SessionId { get; set; }

[DataMember]
public DeleteAdditionalOrderInformationTemplateResultCode Status { get; set; }

/// <summary>
/// OperationSuccessful has no DataMember attribute, so WCF clients do not receive it.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
