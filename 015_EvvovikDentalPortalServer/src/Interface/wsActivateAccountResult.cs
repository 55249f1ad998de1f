/*
 * Returns the outcome of an account activation: a status code and the session id that goes with
 * it.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsActivateAccountResult : IResult 
    {
        [DataMember]
        public ActivateAccountResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful has no DataMember attribute, so the data contract serializer leaves
        /// it out and only server-side code sees it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
