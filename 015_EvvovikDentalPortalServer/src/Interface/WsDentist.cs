using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// Dentist practice as embedded in an order. Its two addresses may be separate instances or
    /// null.
    /// </summary>
    [DataContract]
    public class wsDentist
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public wsAddress BillingAddress { get; set; }

        [DataMember]
        public wsAddress ShippingAddress { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Guid that is not Uid; an unset value serializes as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid ExternalUid { get; set; }
    }
}
