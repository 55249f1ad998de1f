/*
 * Record linking a lab and a dentist to a workstation and an inventory number, with activation
 * code, dates and lock state.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsLabLockEntry
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string WorkstationId { get; set; }

        [DataMember]
        public string InventoryNumber { get; set; }

        [DataMember]
        public wsLabComplete Lab { get; set; }

        [DataMember]
        public wsDentistComplete Dentist { get; set; }

        /// <summary>
        /// Nullable while LastEditDate is not, so only the activation date may be sent as null.
        /// </summary>
        [DataMember]
        public DateTime? ActivationDate { get; set; }

        [DataMember]
        public DateTime LastEditDate { get; set; }

        [DataMember]
        public string ActivationCode { get; set; }

        [DataMember]
        public wsLabLockState LabLockState { get; set; }
    }
}
