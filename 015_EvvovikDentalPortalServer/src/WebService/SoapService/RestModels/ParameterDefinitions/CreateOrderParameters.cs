/*
 * Adds an order Guid and a patient-anonymisation flag to the inherited session id.
 */
using System;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public class CreateOrderParameters : BaseParameters
    {
        public Guid OrderId { get; set; }
        public bool AnonymizePatientData { get; set; }
    }
}
