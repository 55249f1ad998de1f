/*
 * Asks the software update repository whether a newer portal client is available for a
 * workstation. The single method runs checks in a fixed order, then makes one repository call with
 * the current session id from the shared IRuntimeData. First it throws SessionException when there
 * is no session. Next it throws RepositoryException when no repository was injected. It then
 * throws ArgumentException for the first empty workstation id or empty string argument, and only
 * then awaits the repository.
 */
using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class SoftwareUpdateData : ISoftwareUpdateData
    {
        #region private fields
        /// <summary>
        /// These values equal the MinChunkSize and MaxChunkSize defaults that RuntimeData assigns,
        /// 65536 and 20971520.
        /// </summary>
        private const int minimumChunkSize = 65536;
        private const int maximumChunkSize = 20971520;

        private readonly ISoftwareUpdateRepository repository;
        private readonly IRuntimeData runtimeData;
        private readonly IMessageHandler messageHandler;
        #endregion private fields

        #region public constructors
        /// <summary>
        /// Erstellt eine instanz von SoftwareUpdateData
        /// </summary>
        /// <param name="softwareUpdateRepository">Interfaceparameter INovaSoftwareUpdateRepository.</param>
        /// <param name="runtimeData">Interfaceparameter INovaRuntimeData.</param>
        public SoftwareUpdateData(ISoftwareUpdateRepository softwareUpdateRepository, IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // Dependencies are stored without checks; a null repository is only reported when
            // PortalClientUpdateAsync runs.
            this.repository = softwareUpdateRepository;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
        }

        #endregion public constructors

        #region public methods

        /// <summary>
        /// Überprüft ob ein Update für den Client verfügbar ist
        /// Falls ein Update verfügbar ist wird ein link zur Updatedatei übertragen
        /// </summary>
        /// <param name="workstationId">Interfaceparameter Guid.</param>
        /// <param name="applicationName">Interfaceparameter string.</param>
        /// <param name="applicationVersion">Interfaceparameter string.</param>
        /// <param name="portalClientVersion">Interfaceparameter string.</param>
        /// <param name="portalClientAssemblyFileMd5">Interfaceparameter string.</param>
        /// <returns></returns>
        public virtual async Task<UpdatePortalClientResult> PortalClientUpdateAsync(Guid workstationId, string applicationName, string applicationVersion, string portalClientVersion, string portalClientAssemblyFileMd5)
        {
            // Checked before the repository and the arguments, so with no session every other
            // failure is hidden behind SessionException.
            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (this.repository == null)
            {
                throw new RepositoryException("softwareupdate");
            }
            if (workstationId == Guid.Empty)
            {
                // The message names portalClientId, although the value being checked is
                // workstationId.
                throw new ArgumentException("portalClientId is empty");
            }
            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException("applicationName is null or empty");
            }
            if (string.IsNullOrEmpty(applicationVersion))
            {
                throw new ArgumentException("applicationVersion is null or empty");
            }
            if (string.IsNullOrEmpty(portalClientVersion))
            {
                throw new ArgumentException("portalClientVersion is null or empty");
            }
            // Each string argument is rejected if null or "", but whitespace-only text passes
            // through.
            if (string.IsNullOrEmpty(portalClientAssemblyFileMd5))
            {
                throw new ArgumentException("portalClientAssemblyFileMd5 is null or empty");
            }

            // The repository result is returned unchanged, with the session id added as the first
            // argument.
            return await repository.PortalClientUpdateAsync(runtimeData.SessionId, workstationId, applicationName, applicationVersion, portalClientVersion, portalClientAssemblyFileMd5);
        }
        #endregion public methods
    }
}
