/*
 * Returns just a status code to the client; OperationSuccessful and SessionId carry no DataMember
 * and are not serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSetOnlineStateResult : IResult
    {
        [DataMember]
        public wsSetOnlineStateResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
