/*
 * Reports whether deleting one additional-order-information entry worked, with the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsDeleteAdditionalOrderInformationEntryResult : IResult
{
    public wsDeleteAdditionalOrderInformationEntryResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public Guid SessionId { get; set; }

[DataMember]
public DeleteAdditionalOrderInformationEntryResultCode Status { get; set; }

/// <summary>
/// OperationSuccessful is not serialized, because it carries no DataMember attribute.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
