/*
 * Full order model: purchaser and receiver as Customer objects, the patient, the case file and
 * extra files, restorations, dates, state, comments, creator and state-change user name parts,
 * follow-up links and image catalogs. Follow-ups are kept as order numbers, while the original
 * order is kept as a nullable Guid.
 */
using System;
using System.Collections.Generic;
using Convert = System.Convert;
using Evvovik.DentalPortal.Server.Interface;


namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class Order
    {
        public Guid Uid { get; set; }

        public long OrderNumber { get; set; }

        public string InfiniDentOrderID { get; set; }

        /// <summary>
        /// Purchaser and Receiver are full Customer objects, each able to nest users and further
        /// customers.
        /// </summary>
        public Customer Purchaser { get; set; }

        public Customer Receiver { get; set; }

        public wsPatient Patient { get; set; }

        public wsFile DentalCaseFile { get; set; }

        public List<wsRestoration> Restorations { get; set; }

        /// <summary>
        /// This and the order and state-change dates are nullable, so a missing date is null
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime? ReturnDate { get; set; }

        public bool ReturnTimeIsMandatory { get; set; }

        public DateTime? OrderDate { get; set; }

        public DateTime? StateChangeDate { get; set; }

        public string Instruction { get; set; }

        public List<wsFile> AdditionalFiles { get; set; }

        public wsOrderState State { get; set; }

        /// <summary>
        /// The creator's single name string sits beside the separate first name, last name and
        /// title fields below, so each form is filled on its own.
        /// </summary>
        public string CreatingUserName { get; set; }

        public List<wsOrderComment> OrderComments { get; set; }

        public string AbstractRestorationString { get; set; }

        // Creator details
        public string CreatingUserFirstName { get; set; }
        public string CreatingUserLastName { get; set; }
        public string CreatingUserTitle { get; set; }

        // StateChangeUser details
        public string StateChangeUserFirstName { get; set; }
        public string StateChangeUserLastName { get; set; }
        public string StateChangeUserTitle { get; set; }

        public bool IsDentalCasefileArchived { get; set; }

        public List<long> FollowUpOrderNumbers { get; set; }
        /// <summary>
        /// Nullable, so an order with no linked original holds null here.
        /// </summary>
        public Guid? OriginalOrderUid { get; set; }

        public List<wsAdditionalOrderInformationEntry> AdditonAdditionalOrderInformationEntries { get; set; }
        public List<wsImageCatalog> ImageCatalogs { get; set; }
    }
}
