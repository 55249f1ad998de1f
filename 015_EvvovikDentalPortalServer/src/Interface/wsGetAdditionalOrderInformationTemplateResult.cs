/*
 * Returns a single additional-order-information template with a result code and the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetAdditionalOrderInformationTemplateResult : IResult
{
    public wsGetAdditionalOrderInformationTemplateResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public Guid SessionId { get; set; }

[DataMember]
public GetAdditionalOrderInformationTemplateResultCode Status { get; set; }

/// <summary>
/// Template is null until the handler assigns a loaded template.
/// </summary>
[DataMember]
public wsAdditionalOrderInformationTemplate Template { get; set; }

/// <summary>
/// OperationSuccessful lacks DataMember and is not sent to clients.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
