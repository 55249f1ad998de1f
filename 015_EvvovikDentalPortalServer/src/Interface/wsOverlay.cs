/*
 * Defines an overlay record holding culture, text, key and visibility data, and the results for
 * listing, getting, saving, creating missing overlays, and importing or exporting resx. Each
 * result implements IResult and pairs its own status enum with an optional payload. Most results
 * take the session id in their constructor and serialize it. The import and export results do
 * neither, so their SessionId never reaches the client.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// A flat record of strings, Guids and enums; the empty constructor sets nothing, so strings
    /// start null, Guids start empty and enums start at their zero value.
    /// </summary>
    [DataContract]
    public class wsL10nOverlay
    {
        public wsL10nOverlay()
        {
        }

        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public string L10nCulture { get; set; }

        [DataMember]
        public Guid L10nOriginalUid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Guide { get; set; }

        [DataMember]
        public string Color { get; set; }

        [DataMember]
        public string Bodytext { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public NotificationTemplateType Type { get; set; }

        [DataMember]
        public GetUserDetailResultCode Status { get; set; }

        [DataMember]
        public L10nOverlayType OverlayType { get; set; }

        [DataMember]
        public string OverlayClass { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public OverlayVisibilityType OverlayVisibility { get; set; }

        [DataMember]
        public string MasterKey { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    [DataContract]
    public class wsGetL10nOverlayListResult : IResult
    {
        public wsGetL10nOverlayListResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsGetL10nOverlayListResultCode Status { get; set; }

        /// <summary>
        /// Not set by the constructor, so Overlays is null until assigned.
        /// </summary>
        [DataMember]
        public List<wsL10nOverlay> Overlays { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }

    /// <summary>
    /// Carries only a status and the session id; it returns no overlay data.
    /// </summary>
    [DataContract]
    public class wsCreateMissingOverlays : IResult
    {
        public wsCreateMissingOverlays(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsCreateMissingOverlaysResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetL10nOverlayResult : IResult
    {
        public wsGetL10nOverlayResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public wsGetL10nOverlayResultCode Status { get; set; }

        /// <summary>
        /// The member name begins in lowercase, and because the DataMember gives no Name, that
        /// lowercase name is used as the element name on the wire.
        /// </summary>
        [DataMember]
        public wsL10nOverlay l10nOverlay { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsImportOverlayResxResult : IResult
    {
        [DataMember]
        public wsImportOverlayResxResultCode Status { get; set; }

        /// <summary>
        /// Neither this nor SessionId is a data member, and no constructor sets SessionId, so it
        /// stays Guid.Empty unless assigned.
        /// </summary>
        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }

    [DataContract]
    public class wsExportOverlayResxResult : IResult
    {
        [DataMember]
        public wsExportOverlayResxResultCode Status { get; set; }

        /// <summary>
        /// Holds the exported resx content as one string; it is null until set.
        /// </summary>
        [DataMember]
        public string ResxExport { get; set; }

        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }

    /// <summary>
    /// Reports only a status and session id; the saved overlay is not sent back.
    /// </summary>
    [DataContract]
    public class wsSaveL10nOverlayResult : IResult
    {
        public wsSaveL10nOverlayResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsSaveL10nOverlayResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
