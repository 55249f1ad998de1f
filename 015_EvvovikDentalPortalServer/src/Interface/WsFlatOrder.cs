/*
 * Flattens one order into scalar fields so it can be sent without nested dentist, lab, patient or
 * user objects. The prefix before the underscore names the object a field was copied from:
 * Dentist_CompanyName comes from the dentist, Patient_DateOfBirth from the patient, and so on.
 * AdditionalFiles is the only nested member, a list of wsFile. Region, RegionCode, DentistCountry
 * and LabCountry carry no prefix, and CreatingUser stands beside the split CreatingUser_ title and
 * name fields as one more string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsFlatOrder
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public long OrderNumber { get; set; }

        [DataMember]
        public string InfiniDentOrderID { get; set; }

        /// <summary>
        /// The Uid fields are non-nullable Guids, so a missing dentist, lab, patient or creating
        /// user shows up as Guid.Empty, not as null.
        /// </summary>
        [DataMember]
        public Guid Dentist_Uid { get; set; }

        [DataMember]
        public string Dentist_CompanyName { get; set; }

        [DataMember]
        public string Dentist_Market_Name { get; set; }

        [DataMember]
        public Guid Lab_Uid { get; set; }

        [DataMember]
        public string Lab_CompanyName { get; set; }

        [DataMember]
        public string Lab_Market_Name { get; set; }

        [DataMember]
        public Guid Patient_Uid { get; set; }

        [DataMember]
        public string Patient_PatientNumber { get; set; }

        [DataMember]
        public string Patient_FirstName { get; set; }

        [DataMember]
        public string Patient_LastName { get; set; }

        /// <summary>
        /// Nullable, so an unknown birth date is sent as null rather than DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? Patient_DateOfBirth { get; set; }

        /// <summary>
        /// A single char; left unset it holds '\0', which a consumer has to tell apart from any
        /// real gender code.
        /// </summary>
        [DataMember]
        public char Patient_Gender { get; set; }

        [DataMember]
        public string Patient_Insurance { get; set; }

        [DataMember]
        public DateTime? ReturnDate { get; set; }

        /// <summary>
        /// Only a flag beside ReturnDate; a true value says nothing when ReturnDate itself is null.
        /// </summary>
        [DataMember]
        public bool ReturnTimeIsMandatory { get; set; }

        [DataMember]
        public DateTime? OrderDate { get; set; }

        [DataMember]
        public string DentalCaseFile_FileName { get; set; }

        [DataMember]
        public string Instruction { get; set; }

        /// <summary>
        /// Null unless the sender fills it; no constructor here creates an empty list.
        /// </summary>
        [DataMember]
        public List<wsFile> AdditionalFiles { get; set; }

        [DataMember]
        public wsOrderState State { get; set; }

        [DataMember]
        public Guid CreatingUser_Uid { get; set; }

        [DataMember]
        public string CreatingUser_Title { get; set; }

        [DataMember]
        public string CreatingUser_FirstName { get; set; }

        [DataMember]
        public string CreatingUser_LastName { get; set; }

        [DataMember]
        public DateTime? CreatingUser_CreationDate { get; set; }

        [DataMember]
        public string RegionCode { get; set; }

        [DataMember]
        public string Region { get; set; }

        [DataMember]
        public string DentistCountry { get; set; }

        [DataMember]
        public string LabCountry { get; set; }

        [DataMember]
        public string CreatingUser { get; set; }
    }
}
