/*
 * Returns customer file conversions with a result code, a total count and the session id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetCustomersFileConversionsResult : IResult
{
    public wsGetCustomersFileConversionsResult(Guid sessionId)
{
SessionId = sessionId;
}

[DataMember]
public GetCustomerFileConversionsResultCode Status { get; set; }

[DataMember]
public List<Interface.wsCustomersFileConversion> FileConversionList { get; set; }

[DataMember]
public Guid SessionId { get; set; }

/// <summary>
/// TotalCount is a separate field and is not derived from the length of FileConversionList.
/// </summary>
[DataMember]
public int TotalCount { get; set; }

/// <summary>
/// OperationSuccessful has no DataMember attribute, so it is not serialized.
/// </summary>
public bool OperationSuccessful { get; set; }
}
}
