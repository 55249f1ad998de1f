/*
 * Client-side WCF proxy for the SiISoftwareUpdate contract. It derives from ClientBase, which
 * builds a channel from configuration or from a binding and address, and it forwards each call
 * unchanged to that channel. The calls cover chunked download and upload of assembly files, portal
 * client update checks, and management of applications and their portal client assemblies. One
 * instance holds one channel, which cannot be reused once it faults. The caller owns the proxy and
 * must close or abort it.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{

    public class SiISoftwareUpdateServiceProxy : ClientBase<SiISoftwareUpdate>, SiISoftwareUpdate
    {
        /// <summary>
        /// Uses the endpoint configured for this contract in the application's configuration.
        /// </summary>
        public SiISoftwareUpdateServiceProxy()
        {
        }

        public SiISoftwareUpdateServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// remoteAddress replaces the address of the named configuration endpoint, while its
        /// binding and behaviors are kept.
        /// </summary>
        public SiISoftwareUpdateServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiISoftwareUpdateServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint entirely in code, so no configuration entry is needed.
        /// </summary>
        public SiISoftwareUpdateServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// offset and chunkLength are Int64, so positions beyond Int32.MaxValue (2,147,483,647) can
        /// be expressed.
        /// </summary>
        public wsDownloadFileChunkResult DownloadFileChunk(Guid sessionId, Guid assemblyFileId, Int64 offset, Int64 chunkLength)
        {
            return this.Channel.DownloadFileChunk(sessionId, assemblyFileId, offset, chunkLength);
        }

        public wsUpdatePortalClientResult PortalClientUpdate(Guid sessionId, Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMD5)
        {
            return this.Channel.PortalClientUpdate(sessionId, workstationId, applicationName, applicationVersion, portalClientVersion, portalClientAssemblyFileMD5);
        }

        /// <summary>
        /// AddAssemblyFile and CreateAssemblyFile take identical arguments and differ only in the
        /// remote operation and result type.
        /// </summary>
        public wsAddAssemblyFileResult AddAssemblyFile(Guid sessionId, Guid portalClientId, string filenName, long fileSize, string checksum, string version, DateTime fileDate, wsAssemblyTypes assemblyType)
        {
            return this.Channel.AddAssemblyFile(sessionId, portalClientId, filenName, fileSize, checksum, version, fileDate, assemblyType);
        }

        public wsCreateAssemblyFileResult CreateAssemblyFile(Guid sessionId, Guid portalClientId, string filenName, long fileSize, string checksum, string version, DateTime fileDate, wsAssemblyTypes assemblyType)
        {
            return this.Channel.CreateAssemblyFile(sessionId, portalClientId, filenName, fileSize, checksum, version, fileDate, assemblyType);
        }

        /// <summary>
        /// Each chunk travels with its own checksum and a lastChunk flag. The proxy neither
        /// computes nor checks either one; it passes the caller's values through.
        /// </summary>
        public wsUploadFileChunkResult UploadFileChunk(Guid sessionId, Guid fileId, Int64 offset, bool lastChunk, byte[] chunkData, string chunkChecksum)
        {
            return this.Channel.UploadFileChunk(sessionId, fileId, offset, lastChunk, chunkData, chunkChecksum);
        }
        /// <summary>
        /// Paging arguments go straight through; the proxy applies no defaults or bounds to
        /// pageIndex or resultsPerPage.
        /// </summary>
        public wsGetApplicationListResult GetApplicationList(Guid sessionId, bool onlyTotalCount, System.Int32 pageIndex, System.Int32 resultsPerPage)
        {
            return this.Channel.GetApplicationList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public wsAddApplicationResult AddApplication(Guid sessionId, wsApplication application)
        {
            return this.Channel.AddApplication(sessionId, application);
        }

        public wsGetPortalClientAssembliesResult GetPortalClientAssembliesByApplicationId(Guid sessionId, Guid applicationId, bool onlyTotalCount, System.Int32 pageIndex, System.Int32 resultsPerPage)
        {
            return this.Channel.GetPortalClientAssembliesByApplicationId(sessionId, applicationId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public wsGetPortalClientAssemblyResult GetPortalClientAssembly(Guid sessionId, Guid portalClientAssemblyId)
        {
            return this.Channel.GetPortalClientAssembly(sessionId, portalClientAssemblyId);
        }

        /// <summary>
        /// Takes an application id rather than an assembly id, like CreatePortalClientAssembly
        /// below.
        /// </summary>
        public wsDuplicatePortalClientAssemblyResult DuplicatePortalClientAssembly(Guid sessionId, Guid applicationId)
        {
            return this.Channel.DuplicatePortalClientAssembly(sessionId, applicationId);
        }

        public wsCreatePortalClientAssemblyResult CreatePortalClientAssembly(Guid sessionId, Guid applicationId)
        {
            return this.Channel.CreatePortalClientAssembly(sessionId, applicationId);
        }

        public wsUpdatePortalClientAssemblyResult UpdatePortalClientAssembly(Guid sessionId, wsPortalClientAssemblyForUpdate portalClientAssembly)
        {
            return this.Channel.UpdatePortalClientAssembly(sessionId, portalClientAssembly);
        }
    }
}
