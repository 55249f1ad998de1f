/*
 * Result carrying two capability flags for a session, alongside its status code and success flag.
 */
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetConnectDirectContextResult : IResult
    {

        public GetConnectDirectContextResult(Guid sessionId)
        {
            SessionId = sessionId;
            // Both flags start false, so a result returned before any check sets them grants
            // neither capability.
            IsConnectDirectAc = false;
            IsExportStlAllowed = false;
        }


        public Guid SessionId { get; set; }
        public GetConnectDirectContextResultCode Status { get; set; }
        public bool IsConnectDirectAc { get; set; }
        public bool IsExportStlAllowed { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
