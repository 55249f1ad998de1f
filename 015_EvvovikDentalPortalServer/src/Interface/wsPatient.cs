/*
 * Describes one patient: id, patient number, first and last name, an internal id, gender as a
 * single char, an optional birth date, insurance and an anonymized flag.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsPatient
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string PatientNumber { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string PatientInternalId { get; set; }

        /// <summary>
        /// A char; left unset it holds '\0'.
        /// </summary>
        [DataMember]
        public char Gender { get; set; }

        /// <summary>
        /// Nullable, so an unknown birth date is sent as null.
        /// </summary>
        [DataMember]
        public DateTime? DateOfBirth { get; set; }

        [DataMember]
        public string Insurance { get; set; }

        /// <summary>
        /// A plain flag; nothing in this type clears the name fields when it is true.
        /// </summary>
        [DataMember]
        public bool IsAnonymized { get; set; }
    }
}
