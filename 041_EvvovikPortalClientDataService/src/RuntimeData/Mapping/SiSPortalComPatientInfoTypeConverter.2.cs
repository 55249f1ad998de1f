/*
 * Converts the portal order's patient info into a new Patient, or returns null for null input;
 * names and ids that are null or whitespace become empty strings, and an unparsable birth date is
 * replaced by 1 January 1900.
 */
using System;
using AutoMapper;
using SiCommonPortalInterface.PortalOrder;
using Evvovik.PortalClient.Domain.Model;


namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    internal class SiSPortalComPatientInfoTypeConverter : ITypeConverter<LanreLixPortalOrder.SiSPortalComPatientInfo, Patient>
    {
        public Patient Convert(LanreLixPortalOrder.SiSPortalComPatientInfo sourceValue, Patient patient, ResolutionContext context)
        {
            Patient datamodelPatient = null;
            if (sourceValue != null)
            {
                {
                    datamodelPatient = new Patient();

                    datamodelPatient.FirstName = !string.IsNullOrWhiteSpace(sourceValue.m_sFirstName) ? sourceValue.m_sFirstName : "";

                    datamodelPatient.LastName = !string.IsNullOrWhiteSpace(sourceValue.m_sLastName) ? sourceValue.m_sLastName : "";

                    var birthDate = new DateTime();

                    // TryParse uses the current culture; "1975-03-14" is accepted, while null or
                    // "unknown" falls through to the fixed fallback date.
                    if (DateTime.TryParse(sourceValue.m_sDateOfBirth, out birthDate))
                    {
                        datamodelPatient.DateOfBirth = birthDate;
                    }
                    else
                    {
                        datamodelPatient.DateOfBirth = new DateTime(1900, 1, 1);
                    }

                    // The external id becomes PatientInternalId, which the order converter copies
                    // onto the order.
                    datamodelPatient.PatientInternalId = !string.IsNullOrWhiteSpace(sourceValue.m_sExtId) ? sourceValue.m_sExtId : "";

                    datamodelPatient.PatientNumber = !string.IsNullOrWhiteSpace(sourceValue.m_sUniqueID) ? sourceValue.m_sUniqueID : "";
                }
            }
                
            return datamodelPatient;
        }
    }
}
