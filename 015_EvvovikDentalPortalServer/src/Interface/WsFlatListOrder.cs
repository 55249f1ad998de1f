/*
 * Carries one order as a single row for list views: number, state, lab and dentist names and ids,
 * patient first and last name, and indications and teeth already reduced to display strings.
 * wsFlatCustomerFEOrder and wsFlatPortalClientOrder derive from it, so any member added here also
 * appears in both of them.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsFlatListOrder
    {
        public wsFlatListOrder()
        {
        }

        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public long OrderNumber { get; set; }

        [DataMember]
        public wsOrderState State { get; set; }

        [DataMember]
        public string LabName { get; set; }

        [DataMember]
        public string DentistName { get; set; }

        [DataMember]
        public string PatientFirstName { get; set; }

        [DataMember]
        public string PatientLastName { get; set; }

        [DataMember]
        public string Indications { get; set; }

        [DataMember]
        public string Teeth { get; set; }

        [DataMember]
        public Guid LabUid { get; set; }

        [DataMember]
        public Guid DentistUid { get; set; }

        /// <summary>
        /// Both dates are nullable; null means the sender set no date, so a consumer has to handle
        /// it before sorting or formatting.
        /// </summary>
        [DataMember]
        public DateTime? ReturnDate { get; set; }

        [DataMember]
        public DateTime? OrderDate { get; set; }
    }
}
