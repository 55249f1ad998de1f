/*
 * Returns chat customers with a status and session id, all serialized; Customers starts as an
 * empty list, and the status uses the favorites-list code type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetFavoritesStatesResult : IResult
    {
        public wsGetFavoritesStatesResult()
        {
            Customers = new List<wsChatCustomer>();
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsGetFavoritesListResultCode Status { get; set; }

        [DataMember]
        public List<wsChatCustomer> Customers { get; set; }

        /// <summary>
        /// A server-side flag only, as it is not a data member.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
