/*
 * Serializable reply for a dashboard workstation login, giving a result code, the session id and
 * an int session timeout whose unit the code does not state.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsDashboardWorkstationLoginResult : IResult
    {
        [DataMember]
        public DashboardWorkstationLoginResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int SessionTimeOut { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
