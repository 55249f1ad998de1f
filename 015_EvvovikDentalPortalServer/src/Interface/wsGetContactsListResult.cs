/*
 * Returns messaging users as contacts with a status and session id; the constructor makes
 * ContactUsers an empty list, so a new result can be filled with Add right away.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetContactsListResult : IResult
    {
        public wsGetContactsListResult()
        {
            ContactUsers = new List<wsMessagingUser>();
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsGetContactsListResultCode Status { get; set; }

        [DataMember]
        public List<wsMessagingUser> ContactUsers { get; set; }

        /// <summary>
        /// Not a data member, so the client does not receive it.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
