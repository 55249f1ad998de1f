/*
 * Reports whether saving additional-order-information entries worked, with the session id.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSaveAdditionalOrderInformationEntriesResult : IResult
{
    public wsSaveAdditionalOrderInformationEntriesResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public Guid SessionId { get; set; }

[DataMember]
public SaveAdditionalOrderInformationEntryResultCode Status { get; set; }

/// <summary>
/// OperationSuccessful lacks DataMember and is left out of the data contract.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
