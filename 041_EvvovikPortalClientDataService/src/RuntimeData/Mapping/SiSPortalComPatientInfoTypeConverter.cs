using AutoMapper;
using Evvovik.PortalClient.Domain.Model;
using SiCommonPortalInterface.PortalOrder;
using System;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// The converter for the si cportal com patient info type and domain type patient.
    /// </summary>
    internal class SiSPortalComPatientInfoTypeConverter : ITypeConverter<LanreLixPortalOrder.SiSPortalComPatientInfo, Patient>
    {
        /// <summary>
        /// Converts a SiSPortalComPatientInfo to a patient.
        /// </summary>
        /// <param name="sourceValue">The source value <see cref="LanreLixPortalOrder.SiSPortalComPatientInfo"/>.</param>
        /// <param name="patient">The destination patient.</param>
        /// <param name="context">The <see cref="ResolutionContext"/>.</param>
        /// <returns>Returns the mapped <see cref="Patient"/>.</returns>
        public Patient Convert(LanreLixPortalOrder.SiSPortalComPatientInfo sourceValue, Patient patient,
            ResolutionContext context)
        {
            // A null source maps to a null patient.
            Patient ret = null;

            if (sourceValue != null)
            {
                ret = new Patient();

                // Null or whitespace names become empty strings, never null.
                ret.FirstName = !String.IsNullOrWhiteSpace(sourceValue.m_sFirstName) ? sourceValue.m_sFirstName : "";
                ret.LastName = !String.IsNullOrWhiteSpace(sourceValue.m_sLastName) ? sourceValue.m_sLastName : "";

                DateTime birthday;
                birthday = new DateTime();
                // Parsing uses the current culture; null or unparseable dates fall back to
                // 1900-01-01.
                if (DateTime.TryParse(sourceValue.m_sDateOfBirth, out birthday))
                {
                    ret.DateOfBirth = birthday;
                }
                else
                {
                    ret.DateOfBirth = new DateTime(1900, 01, 01);
                }

                // Blank ids become empty strings, as with the names.
                ret.PatientInternalId = !String.IsNullOrWhiteSpace(sourceValue.m_sExtId) ? sourceValue.m_sExtId : "";
                ret.PatientNumber = !String.IsNullOrWhiteSpace(sourceValue.m_sUniqueID) ? sourceValue.m_sUniqueID : "";
            }

            return ret;
        }
    }
}
