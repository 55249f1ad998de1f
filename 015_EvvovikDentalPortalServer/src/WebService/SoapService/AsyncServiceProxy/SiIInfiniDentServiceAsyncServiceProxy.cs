/*
 * Gives callers a client for the SiIInfiniDentServiceAsync contract on top of the WCF ClientBase.
 * The constructors choose the endpoint from configuration, an address or an explicit binding. Each
 * operation passes its arguments unchanged to Channel and returns the channel's Task without
 * awaiting it, so faults surface only when the caller awaits.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    public class SiIInfiniDentServiceAsyncServiceProxy : ClientBase<SiIInfiniDentServiceAsync>, SiIInfiniDentServiceAsync
    {
        public SiIInfiniDentServiceAsyncServiceProxy() { }

        public SiIInfiniDentServiceAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public SiIInfiniDentServiceAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiIInfiniDentServiceAsyncServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiIInfiniDentServiceAsyncServiceProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// The order and the model calls below take the same five arguments, an order id, model
        /// type, model material and comment, and forward them in that order.
        /// </summary>
        public Task<wsCreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(Guid sessionId, Guid orderId, wsInfiniDentModelType modelType, wsInfiniDentModelMaterial modelMaterial, string comment)
        {
            return Channel.CreateInfiniDentOrderAsync(sessionId, orderId, modelType, modelMaterial, comment);
        }

        /// <summary>
        /// Every chunk call repeats the whole-file checksum next to the chunk checksum, since the
        /// proxy keeps nothing between calls. The caller tracks the offset and sets lastChunk on
        /// the final piece.
        /// </summary>
        public Task<wsUploadInfiniDentFileChunkResult> UploadInfiniDentFileChunkAsync(Guid sessionId, Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum)
        {
            return Channel.UploadInfiniDentFileChunkAsync(sessionId, orderId, lastChunk, offset, chunkData, chunkChecksum, fileChecksum);
        }

        /// <summary>
        /// This is the same upload call with the uploaded file name added as the last argument.
        /// </summary>
        public Task<wsUploadInfiniDentFileChunkResult> UploadInfiniDentFileChunkWithFilenameAsync(Guid sessionId, Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum, string uploadedFilename)
        {
            return Channel.UploadInfiniDentFileChunkWithFilenameAsync(sessionId, orderId, lastChunk, offset, chunkData, chunkChecksum, fileChecksum, uploadedFilename);
        }

        public Task<wsUploadInfiniDentModelResult> UploadInfiniDentModelAsync(Guid sessionId, Guid orderId, wsInfiniDentModelType modelType, wsInfiniDentModelMaterial modelMaterial, string comment)
        {
            return Channel.UploadInfiniDentModelAsync(sessionId, orderId, modelType, modelMaterial, comment);
        }

        /// <summary>
        /// The two URL lookups take only the session id and return their result objects as the
        /// service supplies them.
        /// </summary>
        public Task<wsGetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync(Guid sessionId)
        {
            return Channel.GetInfinidentPortalUrlAsync(sessionId);
        }

        public Task<wsGetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync(Guid sessionId)
        {
            return Channel.GetInfinidentRegistrationUrlAsync(sessionId);
        }

        /// <summary>
        /// The username and password travel as ordinary operation parameters. Their protection on
        /// the wire therefore comes only from the transport or message security of the chosen
        /// binding.
        /// </summary>
        public Task<wsCheckInfiniDentLoginDataResult> CheckInfiniDentLoginDataAsync(Guid sessionId, Guid labUserId, string username, string password)
        {
            return Channel.CheckInfiniDentLoginDataAsync(sessionId, labUserId, username, password);
        }
    }
}
