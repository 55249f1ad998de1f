/*
 * Carries a complete order as nested objects: dentist, lab, patient, case file, restorations,
 * additional files, comments, image catalogs and extra information entries. It also holds dates
 * for return, ordering and the last state change, together with the names of the users who created
 * the order and who changed its state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsOrder
    {
        public wsOrder()
        {
            // The data contract serializer skips constructors, so the empty list is guaranteed
            // only for orders built in code; deserialized orders may carry null here.
            FollowUpOrderNumbers = new List<long>();
        }

        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public long OrderNumber { get; set; }

        [DataMember]
        public string InfiniDentOrderID { get; set; }

        [DataMember]
        public wsDentist Dentist { get; set; }

        [DataMember]
        public wsLab Lab { get; set; }

        [DataMember]
        public wsPatient Patient { get; set; }

        [DataMember]
        public wsFile DentalCaseFile { get; set; }

        /// <summary>
        /// Null unless the sender fills it; each wsRestoration carries its own SortOrder, which
        /// sets display order independent of list position.
        /// </summary>
        [DataMember]
        public List<wsRestoration> Restorations { get; set; }


        [DataMember]
        public DateTime? ReturnDate { get; set; }

        [DataMember]
        public bool ReturnTimeIsMandatory { get; set; }

        [DataMember]
        public DateTime? OrderDate { get; set; }

        /// <summary>
        /// StateChangeDate goes with the StateChangeUser title and name fields below, which
        /// describe the same state change.
        /// </summary>
        [DataMember]
        public DateTime? StateChangeDate { get; set; }

        [DataMember]
        public string Instruction { get; set; }

        [DataMember]
        public List<wsFile> AdditionalFiles { get; set; }

        [DataMember]
        public wsOrderState State { get; set; }

        [DataMember]
        public string CreatingUserName { get; set; }

        [DataMember]
        public List<wsOrderComment> OrderComments { get; set; }

        [DataMember]
        public string AbstractRestorationString { get; set; }

        [DataMember]
        public string CreatingUserFirstName { get; set; }

        [DataMember]
        public string CreatingUserLastName { get; set; }

        [DataMember]
        public string CreatingUserTitle { get; set; }

        [DataMember]
        public string StateChangeUserFirstName { get; set; }

        [DataMember]
        public string StateChangeUserLastName { get; set; }

        [DataMember]
        public string StateChangeUserTitle { get; set; }

        [DataMember]
        public bool IsDentalCasefileArchived { get; set; }

        [DataMember]
        public List<long> FollowUpOrderNumbers { get; set; }

        /// <summary>
        /// Points to the original order by id only, where wsFlatPortalClientOrder nests the whole
        /// original order; null means this order follows no other.
        /// </summary>
        [DataMember]
        public Guid? OriginalOrderUid { get; set; }

        [DataMember]
        public List<wsAdditionalOrderInformationEntry> AdditonAdditionalOrderInformationEntries { get; set; }

        [DataMember]
        public List<wsImageCatalog> ImageCatalogs { get; set; }
    }
}
