/*
 * Holds a patient's number, names, internal id, gender, birth date and insurance as a
 * change-notifying Entity, and builds the texts shown for them. Age, gender and id texts combine
 * values with labels from PortalClientResourceManager, and GetPatientAgeString builds on
 * GetPatientAge. GetName honors the IsAnonymized flag, which starts true, unless the caller asks
 * to ignore it. The birth date starts as DateTime.MinValue rather than null, and the gender
 * character starts as its default, which the gender texts treat as not male.
 */
using System;
using System.Linq;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Patient : Entity
    {
        // Init with string.Empty for WebSerialization!
        private string patientNumber = string.Empty;
        private string firstName = string.Empty;
        private string lastName = string.Empty;
        private string patientInternalId = string.Empty;
        /// <summary>
        /// Set to DateTime.MinValue, so HasValue is true even for an unset patient. GetPatientAge
        /// then sees a year difference far above 110 and returns the unknown text.
        /// </summary>
        private DateTime? dateOfBirth = DateTime.MinValue;
        private const string genderMale = "M";
        private const string genderFemale = "F";
        /// <summary>
        /// Compared only against genderMale after upper-casing, so "m" and "M" give the male text.
        /// Every other value, including the default character and "F", yields the female text.
        /// </summary>
        private char gender;
        private string insurance = string.Empty;
        /// <summary>
        /// Starts true, so GetName returns "-" for a new patient unless called with
        /// ignoreAnonymization.
        /// </summary>
        private bool isAnonymized = true;

        /// <summary>
        /// The PatientNumber
        /// </summary>
        public string PatientNumber
        {
            get
            {
                return patientNumber;
            }
            set
            {
                setProperty(ref patientNumber, value, "PatientNumber");
            }
        }

        /// <summary>
        /// The FirstName
        /// </summary>
        public string FirstName
        {
            get
            {
                return firstName;
            }
            set
            {
                setProperty(ref firstName, value, "FirstName");
            }
        }

        /// <summary>
        /// The LastName
        /// </summary>
        public string LastName
        {
            get
            {
                return lastName;
            }
            set
            {
                setProperty(ref lastName, value, "LastName");;
            }
        }

        /// <summary>
        /// The PatientInternalId
        /// </summary>
        public string PatientInternalId
        {
            get
            {
                return patientInternalId;
            }
            set
            {
                setProperty(ref patientInternalId, value, "PatientInternalId");
            }
        }

        /// <summary>
        /// If Male: M - If Female: F
        /// </summary>
        public char Gender
        {
            get
            {
                return gender;
            }
            set
            {
                setProperty(ref gender, value, "Gender");;
            }
        }

        /// <summary>
        /// Patients birthday
        /// </summary>
        public DateTime? DateOfBirth
        {
            get
            {
                return dateOfBirth;
            }
            set
            {
                setProperty(ref dateOfBirth, value, "DateOfBirth");
            }
        }

        /// <summary>
        /// Patients insurance
        /// </summary>
        public string Insurance
        {
            get
            {
                return insurance;
            }
            set
            {
                setProperty(ref insurance, value, "Insurance");
            }
        }

        /// <summary>
        /// Only the LabManager is able to see this flag.
        /// If true the patient information (firstname, lastname and birthday) are anonymized for the Lab.
        /// </summary>
        public bool IsAnonymized
        {
            get
            {
                return isAnonymized;
            }
            set
            {
                setProperty(ref isAnonymized, value, "IsAnonymized");
            }
        }


        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("PatientNumber = {0} | ", PatientNumber.ToLogString());
            stringBuilder.AppendFormat("FirstName = {0} | ", FirstName.ToLogString());
            stringBuilder.AppendFormat("LastName = {0} | ", LastName.ToLogString());
            stringBuilder.AppendFormat("PatientInternalId = {0} | ", PatientInternalId.ToLogString());
            stringBuilder.AppendFormat("Gender = {0} | ", Gender.ToLogString());
            stringBuilder.AppendFormat("DateOfBirth = {0} | ", DateOfBirth.ToLogString());
            stringBuilder.AppendFormat("Insurance = {0} | ", Insurance.ToLogString());

            stringBuilder.AppendFormat("{0}", base.ToString());

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Return the patients age
        /// </summary>
        /// <returns></returns>
        public virtual string GetPatientAge()
        {
            // Fetched once and used both as the default result and as the early return below.
            string unknown = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.unknown);
            string age = unknown;

            if (DateOfBirth.HasValue)
            {
                // Birth dates more than 110 years back, such as the MinValue default, keep the
                // unknown text. So do those in the current or a future year, through the next
                // check.
                if (DateTime.Now.Year - DateOfBirth.Value.Year <= 110)
                {
                    if (DateTime.Now.Year - DateOfBirth.Value.Year > 0)
                    {
                        DateTime today = DateTime.Now;
                        int calculatedAge = today.Year - DateOfBirth.Value.Year;
                        // Subtracts one year when this year's birthday is still ahead. A
                        // difference of 30 years with the birthday next month gives 29, and a
                        // child born last year before its birthday gives 0.
                        if (today.Month < DateOfBirth.Value.Month
                           || ((today.Month == DateOfBirth.Value.Month)
                               && today.Day < DateOfBirth.Value.Day))
                        {
                            if (calculatedAge > 0)
                            {
                                calculatedAge--;
                            }
                            else
                            {
                                return unknown;
                            }
                        }

                        age = calculatedAge.ToString();
                    }
                }
            }

            return age;
        }

        /// <summary>
        /// Returns the patients age in a string like "Age: 50"
        /// </summary>
        /// <returns></returns>
        public virtual string GetPatientAgeString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            string age = GetPatientAge();
            // Whatever GetPatientAge returns, number or unknown text, goes after the Age label and
            // a colon.
            stringBuilder.AppendFormat("{0}: {1}", PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Age), age);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the patients internal id in a string like "PatientId: 5"
        /// </summary>
        /// <returns></returns>
        public virtual string GetPatientIdString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // PatientInternalId is inserted as it is; an empty id leaves just the label and colon.
            stringBuilder.AppendFormat("{0}: {1}", PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.PatientId), PatientInternalId);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Checks run in order: anonymization first, then both names as "LastName, FirstName", then
        /// whichever single name is set. Names that are null, empty or whitespace count as missing,
        /// and with neither set the result is an empty string.
        /// </summary>
        public string GetName(bool ignoreAnonymization = false)
        {
            string name = String.Empty;

            if (!ignoreAnonymization
                && IsAnonymized)
            {
                name = "-";
            }
            else if (!string.IsNullOrWhiteSpace(FirstName)
               && !string.IsNullOrWhiteSpace(LastName))
            {
                name = LastName + ", " + FirstName;
            }
            else if (!string.IsNullOrWhiteSpace(LastName)
               && string.IsNullOrWhiteSpace(FirstName))
            {
                name = LastName;
            }
            else if (!string.IsNullOrWhiteSpace(FirstName)
               && string.IsNullOrWhiteSpace(LastName))
            {
                name = FirstName;
            }

            return name;
        }

        /// <summary>
        /// Returns the patients gender in a simple string like "Male" or "Female"
        /// </summary>
        /// <returns></returns>
        public string GetPatientGender()
        {
            string gender = String.Empty;

            if (this.Gender.ToString().ToUpper().Equals(genderMale))
            {
                gender = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Male);
            }
            else
            {
                gender = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Female);
            }

            return gender;
        }

        /// <summary>
        /// Returns the patients gender in a string like "Gender: Male" or "Gender: Female"
        /// </summary>
        /// <returns></returns>
        public string GetPatientGenderString()
        {
            string gender = String.Empty;
            StringBuilder stringBuilder = new StringBuilder();

            // The label and colon are written first, and the gender word is then appended to the
            // same builder.
            stringBuilder.AppendFormat("{0}: ", PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Gender));

            if (this.Gender.ToString().ToUpper().Equals(genderMale))
            {
                gender = stringBuilder.Append(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Male)).ToString();
            }
            else
            {
                gender = stringBuilder.Append(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Female)).ToString();
            }

            return gender;
        }
    }
}
