/*
 * WCF service contract for administering translation overlays: listing them by type, language or
 * original item, reading one by uid, saving, filling in missing ones, and importing or exporting
 * them as resx. Every operation takes the caller's session id first and returns its own ws result
 * object.
 */
using System;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract]
    public interface SiITranslationAdministration
    {
        [OperationContract]
        wsGetL10nOverlayListResult GetTranslationList(Guid sessionId, string accordingTypeName);

        [OperationContract]
        wsSaveL10nOverlayResult SaveOverlay(Guid sessionId, wsL10nOverlay wsL10nOverlay);

        [OperationContract]
        wsGetL10nOverlayResult GetTranslationByUid(Guid sessionId, Guid l10nOverlayUid, string accordingTypeName);

        [OperationContract]
        wsGetL10nOverlayListResult GetTranslationListByLanguage(Guid sessionId, string language, string accordingTypeName);

        [OperationContract]
        wsGetL10nOverlayListResult GetTranslationListByOriginalUid(Guid sessionId, Guid originalUid, string accordingTypeName);

        /// <summary>
        /// Unlike the list and get operations, this one and ExportTypeResx take a typeName rather
        /// than accordingTypeName.
        /// </summary>
        [OperationContract]
        wsCreateMissingOverlays CreateMissingOverlays(Guid sessionId, string typeName);

        [OperationContract]
        wsImportOverlayResxResult ImportOverlayResx(Guid sessionId, string resxFile, string lang);

        [OperationContract]
        wsExportOverlayResxResult ExportOverlayResx(Guid sessionId, string lang);

        /// <summary>
        /// Returns the same result type as ExportOverlayResx, narrowed by a typeName.
        /// </summary>
        [OperationContract]
        wsExportOverlayResxResult ExportTypeResx(Guid sessionId, string lang, string typeName); 
    }
}
