/*
 * Extends the flat list row with the fields a portal client needs: external order id, restoration
 * summary, patient name and internal id, return time flag, archive flag, follow-up order numbers
 * and the order this one follows on from.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsFlatPortalClientOrder : wsFlatListOrder
    {
        public wsFlatPortalClientOrder()
        {
            // The data contract serializer does not run constructors when it reads a message, so
            // this empty list is only certain for instances created in code; a deserialized object
            // gets whatever list the message held.
            FollowUpOrderNumbers = new List<long>();
        }

        [DataMember]
        public string InfinidentOrderID{ get; set; }
        [DataMember]
        public string AbstractRestorationString { get; set; }
        [DataMember]
        public string PatientName { get; set; }
        [DataMember]
        public string PatientInternalId { get; set; }
        [DataMember]
        public bool ReturnTimeIsMandatory { get; set;}

        [DataMember]
        public bool IsDentalCasefileArchived { get; set; }

        [DataMember]
        public List<long> FollowUpOrderNumbers { get; set; }

        /// <summary>
        /// Nests a full copy of the same contract, so a chain of original orders is serialized as
        /// nested objects and ends when an OriginalOrder is null.
        /// </summary>
        [DataMember]
        public wsFlatPortalClientOrder OriginalOrder { get; set; }
    }
}
