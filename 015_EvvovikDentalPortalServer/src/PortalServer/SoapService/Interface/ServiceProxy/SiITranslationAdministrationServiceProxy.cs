/*
 * Typed WCF client for the translation administration service: it derives from ClientBase, and
 * every operation passes its arguments unchanged to the ClientBase Channel and returns the
 * service's reply as is. The constructors only choose how that channel is configured: the default
 * endpoint from configuration, a named endpoint, a named endpoint with an address override, or an
 * explicit binding and address. After a communication fault the channel enters the Faulted state,
 * and the instance must then be aborted and replaced.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;

namespace Evvovik.DentalPortal.Server.PortalServer.SoapService.Interface.ServiceProxy
{
    /// <summary>
    /// The proxy owns its underlying channel, so callers Close it when done, or Abort it after a
    /// fault.
    /// </summary>
    public class SiITranslationAdministrationServiceProxy : ClientBase<SiITranslationAdministration>, SiITranslationAdministration
    {
        public SiITranslationAdministrationServiceProxy() { }
        public SiITranslationAdministrationServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }
        public SiITranslationAdministrationServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }
        public SiITranslationAdministrationServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }
        /// <summary>
        /// Needs no configuration entry; the binding and address passed in define the endpoint on
        /// their own.
        /// </summary>
        public SiITranslationAdministrationServiceProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
        
        /// <summary>
        /// Reading Channel opens the client on the first call if it has not been opened explicitly.
        /// </summary>
        public wsGetL10nOverlayListResult GetTranslationList(Guid sessionId, string accordingTypeName)
        {
            return Channel.GetTranslationList(sessionId, accordingTypeName);
        }

        public wsSaveL10nOverlayResult SaveOverlay(Guid sessionId, wsL10nOverlay wsL10nOverlay)
        {
            return Channel.SaveOverlay(sessionId, wsL10nOverlay);
        }

        public wsGetL10nOverlayResult GetTranslationByUid(Guid sessionId, Guid l10nOverlayUid, string accordingTypeName)
        {
            return Channel.GetTranslationByUid(sessionId, l10nOverlayUid, accordingTypeName);
        }

        public wsGetL10nOverlayListResult GetTranslationListByLanguage(Guid sessionId, string language, string accordingTypeName)
        {
            return Channel.GetTranslationListByLanguage(sessionId, language, accordingTypeName);
        }

        public wsGetL10nOverlayListResult GetTranslationListByOriginalUid(Guid sessionId, Guid originalUid, string accordingTypeName)
        {
            return Channel.GetTranslationListByOriginalUid(sessionId, originalUid, accordingTypeName);
        }

        public wsCreateMissingOverlays CreateMissingOverlays(Guid sessionId, string typeName)
        {
            return Channel.CreateMissingOverlays(sessionId, typeName);
        }

        /// <summary>
        /// The resx content travels as a string argument, so its size is limited by the binding's
        /// message size quotas.
        /// </summary>
        public wsImportOverlayResxResult ImportOverlayResx(Guid sessionId, string resxFile, string lang)
        {
            return Channel.ImportOverlayResx(sessionId, resxFile, lang);
        }

        public wsExportOverlayResxResult ExportOverlayResx(Guid sessionId, string lang)
        {
            return Channel.ExportOverlayResx(sessionId, lang);
        }

        public wsExportOverlayResxResult ExportTypeResx(Guid sessionId, string lang, string typeName)
        {
            return Channel.ExportTypeResx(sessionId, lang, typeName);
        }
    }
}
