using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

using ModelNova = Evvovik.PortalClient.Domain.Model.Nova;
using ModelEnum = Evvovik.PortalClient.Domain.Model.Enum;
using ModelLocale = Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Shared session state: login results, server control keys, translation lists and service
    /// URLs. Most members have public setters, so any holder can overwrite values others rely on.
    /// </summary>
    public interface IRuntimeData
    {
        /// <summary>
        /// This interface does not extend INotifyPropertyChanged. WPF binding only reacts to this
        /// event if the implementing class also declares that interface.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Settable, so the configuration source can be swapped at runtime. Any IPortalManagerHub
        /// qualifies.
        /// </summary>
        INovaConfigurationManager NovaConfigurationManager { get; set; }

        /// <summary>
        /// The portal clients panel object. Can be used to load external stuff as a panel. This is very useful for custom portal applications.
        /// </summary>
        Panel GuiControlClient { get; set; }

        /// <summary>
        /// The portal clients chat object. Can be used to load external stuff as a panel. This is very useful for custom portal applications.
        /// </summary>
        Object GuiControlChat { get; set; }

        /// <summary>
        /// Get information about the current environment given by host application after a successful call on "GetEnvironmentData" function.
        /// </summary>
        ModelNova.PortalControlData ControlData { get; }

        /// <summary>
        /// Get information about the current environment given by host application after a successful call on "GetEnvironmentData" function.
        /// </summary>
        ModelNova.EnvironmentData EnvironmentData { get; }

        /// <summary>
        /// Current portal session id, after login on a portal server this sessionId will contain an unique session Id (GUID).
        /// </summary>
        Guid SessionId { get; set; }

        /// <summary>
        /// User object after login.
        /// </summary>
        ModelLocale.User User { get; set; }

        /// <summary>
        /// List user workflows.
        /// </summary>
        List<string> UserWorkflows { get; set; }

        /// <summary>
        /// User password hash (sha1), SHA1 hashed password of currently logged-in user. Use it to validate the user (i.e. for submiting orders). The password will be cleared after seven days of inactivity.
        /// </summary>
        string UserPasswordHash { get; set; }
        /// <summary>
        /// Current dentist/lab object after login
        /// </summary>
        ModelLocale.Company Company { get; set; }

        /// <summary>
        /// Define whether running externally or integrated into nova (host app). See <see cref="ModelEnum.PortalClientType"/> for more details.
        /// </summary>
        ModelEnum.PortalClientType ClientType { get; set; }
        ModelEnum.WorkflowType WorkflowType { get; set; }
        

        /// <summary>
        /// The current clientGuid after login. It defines the relation between host application and the portal client itself.
        /// </summary>
        Guid ClientGuid { get; set; }

        /// <summary>
        /// Currently logged in users role.
        /// </summary>
        ModelEnum.UserRole UserRole { get; set; }

        /// <summary>
        /// Currently active/selected filter role.
        /// </summary>
        ModelEnum.UserRole UserRoleFilter { get; set; }

        /// <summary>
        /// Translations list for "Designmodes" (i.e. single, multi). Translation data is a lookup from the restoration enhancement server.
        /// </summary>
        ModelLocale.TranslationList DesignModesTranslationList { get; set; }

        /// <summary>
        /// Translations list for "Materialclasses" (i.e. full anatomical, noble metal, etc.). Translation data is a lookup from the restoration enhancement server.
        /// </summary>
        ModelLocale.TranslationList MaterialClassesTranslationList { get; set; }

        /// <summary>
        /// Translations list for "RestorationTypes" (i.e. veneer, full crown, bridge, etc.). Translation data is a lookup from the restoration enhancement server.
        /// </summary>
        ModelLocale.TranslationList RestorationTypesTranslationList { get; set; }

        /// <summary>
        /// URL to edit favorite labs of currently logged-in dentist.
        /// </summary>
        String ServerUrlEditFavoriteLabs { get; set; }

        /// <summary>
        /// URL to edit external partner credentials of the currently logged-in dentist.
        /// </summary>
        string ServerUrlEditExternalPartnerCredentials { get; set; }

        /// <summary>
        /// URL to restore the users account/password.
        /// </summary>
        String ServerUrlForgotPassword { get; set; }

        /// <summary>
        /// URL to sign up as a new dentist for a given lab. The user will be redirected to the portal server web frontend.
        /// </summary>
        String ServerUrlCreateDentistAccount { get; set; }

        /// <summary>
        /// URL to sign up as a new lab. The user will be redirected to the portal server web frontend.
        /// </summary>
        String ServerUrlCreateLabAccount { get; set; }

        /// <summary>
        /// The current common endpoint identity of the selected and connected server. It's used to establish an authenticated connection to the server. The used SSL certificate of the portal server must be signed for this DNS. 
        /// </summary>
        string DnsEndpointIdentity { get; set; }

        /// <summary>
        /// The currently displayed order in a special context. This is usually the selected order in OrderListview or WorkTicket and it's set by an CallShowOrder() event.
        /// </summary>
        Model.Order CurrentOrder { get; set; }

        /// <summary>
        /// The local path where all dental cases should be extracted to.
        /// </summary>
        string RestorationDownloadPath { get; set; }

        /// <summary>
        /// The current assembly version of portal-client. This is especially be used for the (auto) update mechanism and optionally to make collective decision making for end-users.
        /// </summary>
        string AssemblyVersion { get; set; }

        /// <summary>
        /// The assembly name of the portal-client software. If the (auto) update is downloading the newest software update, it will check against assembly name.
        /// </summary>
        string AssemblyName { get; set; }

        /// <summary>
        /// The currently used version information of the plugin the host. If the (auto) update is downloading the newest version from the portal server, it must check the client compatibility by this version.
        /// </summary>
        string CurrentlyUsedPluginVersion { get; set; }

        /// <summary>
        /// URL to receive the freely setable website address for is in order link. The "order" part must posed before. This is especially be used for generating static image preview download hyperlinks.
        /// </summary>
        string ImagePreviewFilter { get; set; }

        /// <summary>
        /// Comma seperated list of allowed additional file extensions that can be uploaded by a portal client user.
        /// </summary>
        string AllowedAdditionalFileExtensions { get; set; }

        /// <summary>
        /// Controlkey. Configured file expiration duration for uploaded additional files.
        /// </summary>
        int AdditionalFilesExpirationDuration { get; set; }

        /// <summary>
        /// Controlkey. The maximum filesize is "MB" in which an additional files may exceed -> see "AdditionalFilesMaxFileSize".
        /// </summary>
        int AdditionalFilesMaxFileSize { get; set; }

        /// <summary>
        /// Lower-bound counterpart of MaxChunkSize. Keep MinChunkSize no larger than MaxChunkSize.
        /// </summary>
        int MinChunkSize { get; set; }

        /// <summary>
        /// Controlkey. The maximum chunk size is "MB" in which an additional file will be chunked into for streaming purpose.
        /// </summary>
        int MaxChunkSize { get; set; }

        /// <summary>
        /// Controlkey. The maximum number of additional files that can be uploaded by a portal user.
        /// </summary>
        int MaxAdditionalFiles { get; set; }

        /// <summary>
        /// Controlkey. The maximum file size for a dental case file. Here the unit is "byte". If there are too few dental cases uploaded in a specific timespan (the value is predefined as controlkey), an order rejection is silently automatically triggered by the portal.
        /// </summary>
        uint MaxDentalCaseFileSize { get; set; }

        /// <summary>
        /// Controlkey. How many orders in a page is possible to show.
        /// </summary>
        int OrdersPerRequest { get; set; }

        /// <summary>
        /// Controlkey. The maximum chat message file size is "MB" in which an additional file that may be uploaded within a message exceed.
        /// </summary>
        int ChatMaxFileSize { get; set; }

        /// <summary>
        /// Additional file extensions for chat service.
        /// </summary>
        string ChatAdditionalFileExtensions { get; set; }

        /// <summary>
        /// Additional file extension for image files (i.e: dental chart materials).
        /// </summary>
        string ImageFileExtensions { get; set; }

        /// <summary>
        /// Held as one string like the other extension lists.
        /// </summary>
        string VideoFileExtensions { get; set; }

        /// <summary>
        /// Additional file extensions for additional files that should be downloaded by a client.
        /// </summary>
        string DownloadFileExtensions { get; set; }

        /// <summary>
        /// WCF Binding timeouts --> https://docs.microsoft.com/en-us/dotnet/framework/wcf/feature-details/how-to-configure-timeout-values-on-a-binding
        /// </summary>
        Int32 FileTransferReceiveTimeout { get; set; }
        /// <summary>
        /// All timeouts here are plain Int32 values without a unit in the type. The unit comes from
        /// the code that turns them into binding timeouts.
        /// </summary>
        Int32 FileTransferSendTimeout { get; set; }
        Int32 PrepareDownloadSendTimeout { get; set; }
        Int32 SendTimeout { get; set; }
        Int32 ReceiveTimeout { get; set; }
        Int32 OpenTimeout { get; set; }
        Int32 CloseTimeout { get; set; }

        /// <summary>
        /// A plain Dictionary keyed by Guid. It is not safe for concurrent writes from parallel
        /// uploads. Assigning a new instance replaces the one other holders may still be using.
        /// </summary>
        Dictionary<Guid, ModelLocale.OrderUploadInfo> OrderUploadInfoDictionary { get; set; }

        #region Google Analytics

        /// <summary>
        /// Indicates Servercall for enabling Analytics TrackingCode
        /// </summary>
        bool AnalyticsEnabled { get; set; }

        /// <summary>
        /// Returns TrackingID for Portal GoogleAnalytics
        /// </summary>
        string AnalyticsId { get; set; }

        /// <summary>
        /// Returns Website which bundles GoogleAnalytics
        /// </summary>
        string AnalyticsWebsiteUrl { get; set; }

        #endregion

        /// <summary>
        /// How many times an non-cancelled upload should be retried on failure.
        /// </summary>
        Int32 UploadRetries { get; set; }

        /// <summary>
        /// Sets MessagingUser List from ServerCall
        /// </summary>
        Dictionary<Guid, ModelLocale.MessagingUser> MessagingUsers { get; set; }


        /// <summary>
        /// Returns the Portal WebServiceUrl (NetTcp).
        /// </summary>
        string WebServiceUrl { get; }

        /// <summary>
        /// Proxy Address Url
        /// </summary>
        string ProxyAddress { get; }

        /// <summary>
        /// Connect via Https?
        /// </summary>
        bool UseSsl { get; }

        /// <summary>
        /// Proxy Care System Settings?
        /// </summary>
        bool UseDefaultWebProxy { get; }

        /// <summary>
        /// Use Proxy For Local Address?
        /// </summary>
        bool BypassProxyOnLocal { get; }

        /// <summary>
        /// Call method from ExternalPortalControl to set environment data
        /// </summary>
        void RefreshEnvironmentData(ModelNova.EnvironmentData environmentData);

        // The two members that IRuntimeData.2.cs (a whole older copy otherwise, left out of the
        // build) adds; RuntimeData (041) implements them, 044's PurchaseOrderModelViewModel and 043's
        // InlabStatesManager read them.
        string ServerUrlInfiniDentCredentials { get; set; }

        bool UserHasNorthAmericaMarket { get; set; }
    }
}
