/*
 * Client-side WCF proxy for the SiIInfiniDentService contract, covering order creation, chunked
 * file upload, model upload, portal and registration URLs, and a login-data check. Constructors
 * pass the endpoint choice to ClientBase. Each method hands its arguments, in order, to
 * base.Channel and returns the reply object unchanged. Faults and communication errors reach the
 * caller, and a proxy whose channel has faulted must be replaced rather than reused.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.WebService.SoapService;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIInfiniDentServiceServiceProxy : System.ServiceModel.ClientBase<SiIInfiniDentService>, SiIInfiniDentService
    {
        public SiIInfiniDentServiceServiceProxy()
        {
        }

        public SiIInfiniDentServiceServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIInfiniDentServiceServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIInfiniDentServiceServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIInfiniDentServiceServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// modelType and modelMaterial are forwarded as enum values with no validation here, and
        /// comment may be null.
        /// </summary>
        public wsCreateInfiniDentOrderResult CreateInfiniDentOrder(Guid sessionId, Guid orderId, wsInfiniDentModelType modelType, wsInfiniDentModelMaterial modelMaterial, string comment)
        {
            return base.Channel.CreateInfiniDentOrder(sessionId, orderId, modelType, modelMaterial, comment);

        }

        /// <summary>
        /// The parameter order differs from UploadFileChunk in the file-transfer proxy: lastChunk
        /// comes before offset here. Both a per-chunk checksum and a whole-file checksum are sent
        /// with every chunk.
        /// </summary>
        public wsUploadInfiniDentFileChunkResult UploadInfiniDentFileChunk(Guid sessionId, Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum)
        {
            return base.Channel.UploadInfiniDentFileChunk(sessionId, orderId, lastChunk, offset, chunkData, chunkChecksum, fileChecksum);
        }

        /// <summary>
        /// Same call as UploadInfiniDentFileChunk, with uploadedFilename appended as the last
        /// argument.
        /// </summary>
        public  wsUploadInfiniDentFileChunkResult UploadInfiniDentFileChunkWithFilename(Guid sessionId, Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum, string uploadedFilename)
        {
            return base.Channel.UploadInfiniDentFileChunkWithFilename(sessionId, orderId, lastChunk, offset, chunkData, chunkChecksum, fileChecksum, uploadedFilename);
        }

        /// <summary>
        /// Has the same parameter list as CreateInfiniDentOrder but calls a different operation.
        /// Swapping the two calls would still compile.
        /// </summary>
        public wsUploadInfiniDentModelResult UploadInfiniDentModel(Guid sessionId, Guid orderId, wsInfiniDentModelType modelType, wsInfiniDentModelMaterial modelMaterial, string comment)
        {
            return base.Channel.UploadInfiniDentModel(sessionId, orderId, modelType, modelMaterial, comment);
        }

        public wsGetInfiniDentPortalUrlResult GetInfinidentPortalUrl(Guid sessionId)
        {
            return base.Channel.GetInfinidentPortalUrl(sessionId);
        }

        public wsGetInfiniDentRegistrationUrlResult GetInfinidentRegistrationUrl(Guid sessionId)
        {
            return base.Channel.GetInfinidentRegistrationUrl(sessionId);
        }

        /// <summary>
        /// username and password travel in the request as plain string parameters. How they are
        /// protected on the wire is set by the binding's security settings, not by this method.
        /// </summary>
        public wsCheckInfiniDentLoginDataResult CheckInfiniDentLoginData(Guid sessionId, Guid labUserId, string username, string password)
        {
            return base.Channel.CheckInfiniDentLoginData(sessionId, labUserId, username, password);
        }        
    }
}
