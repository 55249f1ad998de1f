/*
 * Returns all additional-order-information templates with a result code and the session id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetAdditionalOrderInformationTemplateListResult : IResult
{
    public wsGetAdditionalOrderInformationTemplateListResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public Guid SessionId { get; set; }

[DataMember]
public GetAdditionalOrderInformationTemplateListResultCode Status { get; set; }

/// <summary>
/// Items are template objects, so each one carries DefaultValue and IsActivated besides the base
/// fields.
/// </summary>
[DataMember]
public List<wsAdditionalOrderInformationTemplate> TemplateList { get; set; } 

/// <summary>
/// OperationSuccessful is excluded from serialization.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
