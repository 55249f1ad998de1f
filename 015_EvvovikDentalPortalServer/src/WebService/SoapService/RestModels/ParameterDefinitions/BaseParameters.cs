/*
 * Abstract root of the parameter classes, giving every one of them a SessionId.
 */
using System;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public abstract class BaseParameters
    {
        public Guid SessionId { get; set; }
    }
}
