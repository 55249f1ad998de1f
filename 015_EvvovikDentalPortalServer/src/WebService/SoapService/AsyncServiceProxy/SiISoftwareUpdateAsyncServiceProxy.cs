/*
 * Forwards software-update operations to a remote WCF service: chunked file download and upload,
 * assembly file registration, application lists and portal client assembly records. Each method
 * passes its arguments unchanged and in order to base.Channel and returns the channel's task
 * unawaited. Chunked transfer state lives with the caller, since the proxy keeps no offsets or
 * buffers of its own and only sends the offset, length, data and flags it is given per call. The
 * constructors only decide how ClientBase finds the endpoint.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// ClientBase's type argument and the implemented interface are the same contract, which is
    /// what gives base.Channel these operations.
    /// </summary>
    public class SiISoftwareUpdateAsyncServiceProxy : System.ServiceModel.ClientBase<SiISoftwareUpdateAsync>, SiISoftwareUpdateAsync
    {
        /// <summary>
        /// Reads the endpoint for the contract from configuration; ClientBase throws if there is
        /// none or more than one.
        /// </summary>
        public SiISoftwareUpdateAsyncServiceProxy()
        {
        }

        public SiISoftwareUpdateAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Overrides the named entry's address with a string that must parse as an absolute URI.
        /// </summary>
        public SiISoftwareUpdateAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiISoftwareUpdateAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint in code with no configuration entry.
        /// </summary>
        public SiISoftwareUpdateAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Offset and chunkLength are sent as given and nothing here clamps them to the file size,
        /// so a caller reading a whole file must advance offset by the length actually returned on
        /// each call.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult> DownloadFileChunkAsync(System.Guid sessionId, System.Guid assemblyFileId, long offset, long chunkLength)
        {
            return base.Channel.DownloadFileChunkAsync(sessionId, assemblyFileId, offset, chunkLength);
        }

        /// <summary>
        /// Sends the portal client version and assembly MD5 string as supplied; the proxy computes
        /// no hash.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdatePortalClientResult> PortalClientUpdateAsync(System.Guid sessionId, System.Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMD5)
        {
            return base.Channel.PortalClientUpdateAsync(sessionId, workstationId, applicationName, applicationVersion, portalClientVersion, portalClientAssemblyFileMD5);
        }

        /// <summary>
        /// Takes the same parameters as CreateAssemblyFileAsync and differs only in the operation
        /// called and its result type, so choosing between them is entirely a service-side
        /// distinction.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddAssemblyFileResult> AddAssemblyFileAsync(System.Guid sessionId, System.Guid portalClientId, string filenName, long fileSize, string checksum, string version, System.DateTime fileDate, Evvovik.DentalPortal.Server.Interface.wsAssemblyTypes assemblyType)
        {
            return base.Channel.AddAssemblyFileAsync(sessionId, portalClientId, filenName, fileSize, checksum, version, fileDate, assemblyType);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsCreateAssemblyFileResult> CreateAssemblyFileAsync(System.Guid sessionId, System.Guid portalClientId, string filenName, long fileSize, string checksum, string version, System.DateTime fileDate, Evvovik.DentalPortal.Server.Interface.wsAssemblyTypes assemblyType)
        {
            return base.Channel.CreateAssemblyFileAsync(sessionId, portalClientId, filenName, fileSize, checksum, version, fileDate, assemblyType);
        }

        /// <summary>
        /// Each chunk carries its own offset, data and checksum, and lastChunk is how the caller
        /// marks the end; the proxy sends one chunk per call and does not split, order or check
        /// them.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileChunkResult> UploadFileChunkAsync(System.Guid sessionId, System.Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum)
        {
            return base.Channel.UploadFileChunkAsync(sessionId, fileId, offset, lastChunk, chunkData, chunkChecksum);
        }

        /// <summary>
        /// Paging values pass through unchecked; onlyTotalCount is forwarded for the service to
        /// interpret.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetApplicationListResult> GetApplicationListAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage)
        {
            return base.Channel.GetApplicationListAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsAddApplicationResult> AddApplicationAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsApplication application)
        {
            return base.Channel.AddApplicationAsync(sessionId, application);
        }

        /// <summary>
        /// Same paging arguments as the application list, narrowed by applicationId.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetPortalClientAssembliesResult> GetPortalClientAssembliesByApplicationIdAsync(System.Guid sessionId, System.Guid applicationId, bool onlyTotalCount, int pageIndex, int resultsPerPage)
        {
            return base.Channel.GetPortalClientAssembliesByApplicationIdAsync(sessionId, applicationId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetPortalClientAssemblyResult> GetPortalClientAssemblyAsync(System.Guid sessionId, System.Guid portalClientAssemblyId)
        {
            return base.Channel.GetPortalClientAssemblyAsync(sessionId, portalClientAssemblyId);
        }

        /// <summary>
        /// Duplicate and create both take only sessionId and applicationId, so they are told apart
        /// only by the operation name.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDuplicatePortalClientAssemblyResult> DuplicatePortalClientAssemblyAsync(System.Guid sessionId, System.Guid applicationId)
        {
            return base.Channel.DuplicatePortalClientAssemblyAsync(sessionId, applicationId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsCreatePortalClientAssemblyResult> CreatePortalClientAssemblyAsync(System.Guid sessionId, System.Guid applicationId)
        {
            return base.Channel.CreatePortalClientAssemblyAsync(sessionId, applicationId);
        }

        /// <summary>
        /// The whole update object is serialized as given, with no field checks before sending.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdatePortalClientAssemblyResult> UpdatePortalClientAssemblyAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsPortalClientAssemblyForUpdate portalClientAssembly)
        {
            return base.Channel.UpdatePortalClientAssemblyAsync(sessionId, portalClientAssembly);
        }
    }
}
