/*
 * Groups one customer with its messaging users; the constructor starts Users as an empty list,
 * while Customer stays null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCustomerUserTree
    {
        public wsCustomerUserTree()
        {
            Users = new List<wsMessagingUser>();
        }

        [DataMember]
        public wsCustomer Customer { get; set; }

        [DataMember]
        public List<wsMessagingUser> Users { get; set; }
    }
}
