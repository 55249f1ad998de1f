/*
 * Adds a user name to the update fields, so a create request carries everything that
 * wsUserForUpdate does.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserForCreate : wsUserForUpdate
    {
        [DataMember]
        public string UserName { get; set; }
    }
}
