/*
 * Reports the outcome of saving an additional-order-information template and returns that
 * template's id with the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSaveAdditionalOrderInformationTemplateResult : IResult
{
    public wsSaveAdditionalOrderInformationTemplateResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public Guid SessionId { get; set; }

[DataMember]
public SaveAdditionalOrderInformationTemplateResultCode Status { get; set; }

/// <summary>
/// TemplateUid is a value type and reads Guid.Empty until the handler sets it.
/// </summary>
[DataMember]
public Guid TemplateUid { get; set; }

/// <summary>
/// OperationSuccessful is not serialized.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
