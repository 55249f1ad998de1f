/*
 * Returns the partner contractors not marked as favourites, as complete customer records, with a
 * result code and the session id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetUnfavorizedPartnerContractorsResult : IResult
{
    public wsGetUnfavorizedPartnerContractorsResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public GetUnfavorizedPartnerContractorsResultCode Status { get; set; }

/// <summary>
/// ContractorList is null until the handler assigns a list.
/// </summary>
[DataMember]
public List<wsCustomerComplete> ContractorList { get; set; }

[DataMember]
public Guid SessionId { get; set; }

/// <summary>
/// OperationSuccessful has no DataMember attribute, so it is not serialized.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
